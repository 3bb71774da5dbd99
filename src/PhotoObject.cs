/*
 * Stores one photo as a PNG file under the persistent data Photos folder, along with its score,
 * quality code, the location where it was taken and whether flash was used. The PNG bytes are also
 * kept in memory for serialization. getPhotoBytes reads the bytes back from disk, and Delete
 * removes the file.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class PhotoObject
{
    public string fileName;
    public int score;
    public int quality;
    public Vector3 loc;
    public bool flash;
    public byte[] photoBytes;

    public PhotoObject(Texture2D photoTexture, int scorePoints, int quality, Vector3 location, bool flashOn)
    {
        photoBytes = photoTexture.EncodeToPNG();
        // The name has sub-millisecond resolution, so even two photos taken in the same second get
        // their own files.
        fileName = PhotoName();
        // The Photos directory must already exist, or WriteAllBytes throws.
        File.WriteAllBytes(fileName, photoBytes);
        score = scorePoints;
        this.quality = quality;
        loc = location;
        flash = flashOn;
    }

    public void Delete()
    {
        // File.Delete does nothing when the file is already gone, so deleting twice is harmless.
        File.Delete(fileName);
    }

    private string PhotoName()
    {
        return string.Format("{0}/Photos/{1}.png",
            Application.persistentDataPath,
            DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss-fffffff"));
    }

    public byte[] getPhotoBytes()
    {
        return File.ReadAllBytes(fileName);
    }
}
