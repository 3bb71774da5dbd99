/*
 * Shows the camera album as frames in a scroll view. Awake must run first to find the ScrollRect
 * content that frames are attached to. DrawPictures clears the old frames, then reads each photo
 * file from disk into a new texture and sprite. It adds one frame per photo, with a delete button
 * that removes that photo from the album.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PicInventoryController : MonoBehaviour
{
    public PhotoTakerNew photoTaker;
    [SerializeField] private GameObject framePrefab;

    private GameObject content;

    private void Awake()
    {
        content = GetComponentInChildren<ScrollRect>().content.gameObject;
    }

    public void DrawPictures()
    {
        DeleteFrames();
        PhotoAlbum album = photoTaker.GetCamAlbum();

        foreach (var photo in album.photos)
        {
            byte[] byteArray = File.ReadAllBytes(photo.fileName);
            Texture2D texture = new Texture2D(1, 1);
            // LoadImage resizes the 1 by 1 texture to the decoded image; ReadAllBytes throws if
            // the file is missing.
            texture.LoadImage(byteArray);

            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));

            GameObject newFrame = Instantiate(framePrefab);
            newFrame.transform.GetChild(0).GetComponent<Image>().sprite = sprite;

            // The foreach variable is fresh on each pass, so each lambda captures its own frame
            // and photo.
            newFrame.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => DeleteChild(newFrame, photo, album));



            newFrame.transform.SetParent(content.transform);
            // SetParent keeps world placement by default, which can change the local scale under a
            // scaled canvas, so the scale is reset to 1 afterward.
            newFrame.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }

    public void DeleteChild(GameObject child, PhotoObject photoToDelete, PhotoAlbum albumFrom)
    {
        albumFrom.DeletePhoto(photoToDelete);
        Destroy(child);
    }
    
    void DeleteFrames()
    {

        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in content.transform)
        {
            children.Add(child.gameObject);
        }

        // Each frame's sprite and its texture were made for that frame, so they go with it.
        children.ForEach(child =>
        {
            Sprite sprite = child.transform.GetChild(0).GetComponent<Image>().sprite;
            Destroy(sprite.texture);
            Destroy(sprite);
            Destroy(child);
        });
    }

}
