/*
 * Takes scored photos from its camera into a PhotoAlbum and keeps the HUD money and
 * remaining-capacity texts in sync each frame. Awake ensures the Photos folder exists and starts a
 * 20-slot album, restoring money when online. Offline, Start swaps in the album loaded by the
 * Director. TakePhoto gets a score and quality from the score camera's ray cast, renders the photo
 * camera into a texture, and stores a PhotoObject if the album has room. The most animals in one
 * shot and per-species counts accumulate here until AddNewSpeciesToCount merges and clears the
 * counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class PhotoTakerNew : MonoBehaviour
{
    public playerUpgrades playerUpgrades;
    public Camera scoreCam;
    public GameObject player;
    public Text capacityText;
    public TextMeshProUGUI moneyText;
    private PhotoAlbum photoAlbum;
    private Camera photoCam;
    private int resWidth = 256;
    private int resHeight = 256;
    private int mostAnimalsInPic;
    private Dictionary<int, int> newSpeciesToCount;
    private AudioSource shutterSound;

    void Awake()
    {
        shutterSound = GetComponent<AudioSource>();
        // PhotoObject writes files into this folder, so it must exist before the first photo.
        if (!Directory.Exists(Application.persistentDataPath + "/Photos"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Photos");
        }
        int defaultCapacity = 20;
        photoAlbum = new PhotoAlbum(defaultCapacity);
        if (WebPlayerData.online)
        {
            // Online, the money comes from the "money" entry in WebPlayerData.intData, which must
            // be present.
            photoAlbum.Money = WebPlayerData.intData["money"];
        }
        capacityText.text = defaultCapacity.ToString();
        photoCam = GetComponent<Camera>();
        if (photoCam.targetTexture == null)
        {
            photoCam.targetTexture = new RenderTexture(resWidth, resHeight, 24);
        }
        else
        {
            resWidth = photoCam.targetTexture.width;
            resHeight = photoCam.targetTexture.height;
        }

        mostAnimalsInPic = 0;
        newSpeciesToCount = new Dictionary<int, int>(0);
    }
    
    void Start()
    {
        if (!WebPlayerData.online)
        {
            var dir = FindObjectOfType<Director>();
            // Runs after Awake, so offline the loaded album replaces the default one, including
            // its capacity and money; a missing Director would throw here.
            photoAlbum = dir.loadAlbum;
        }
    }
    
    public bool TakePhoto(bool flashEnabled)
    {
        photoCam.gameObject.SetActive(true);
        ScoreObject obj = scoreCam.GetComponent<RayCasting>().Cast();
        (float score, int quality) = obj.GetScoreAndQuality();
        var photo = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false, true);

        photoCam.Render();
        RenderTexture.active = photoCam.targetTexture;
        photo.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        Color[] pix = photo.GetPixels();
        for (int i = 0; i < pix.Length; ++i)
            pix[i] = pix[i].gamma;

        photo.SetPixels(pix);
        photo.Apply();
        
        // The capacity check comes after rendering, so a full album still costs a ray cast and a
        // render; the texture is destroyed before returning false.
        if (photoAlbum.IsFull())
        {
            print("Could not take photo, camera full");
            Destroy(photo);
            return false;
        }
        shutterSound.Play();
        mostAnimalsInPic = Math.Max(mostAnimalsInPic, obj.GetNumberOfAnimalsInPic());
        // Species from this shot are added to the pending counts that AddNewSpeciesToCount later
        // merges.
        newSpeciesToCount = obj.AddNewSpeciesToCount(newSpeciesToCount);
        PhotoObject photoObject = new PhotoObject(photo, (int)score, quality, player.transform.position, flashEnabled);
        // The photo lives on as PNG bytes and its file, so the texture is no longer needed.
        Destroy(photo);
        photoAlbum.Add(photoObject);
        // The text shows free slots, for example capacity 20 with 3 photos shows 17.
        capacityText.text = (photoAlbum.cap - photoAlbum.photos.Count).ToString();
        return true;
    }

    private void Update()
    {
        if (moneyText.text != photoAlbum.Money.ToString())
        {
            moneyText.text = photoAlbum.Money.ToString();
        }
        // Every frame the capacity is reset from the CameraRoll upgrade, so a value passed to
        // ChangeCapacity lasts only until the next Update.
        photoAlbum.EditCapacity(playerUpgrades.CameraRoll);
        capacityText.text = (photoAlbum.cap - photoAlbum.photos.Count).ToString();
    }

    public void SetFOV(float fov)
    {
        photoCam.fieldOfView = fov;
    }

    public void ChangeCapacity(int capacity)
    {
        photoAlbum.EditCapacity(capacity);
    }

    public PhotoAlbum GetCamAlbum()
    {
        return photoAlbum;
    }
    public void p_LoadCamAlbum(PhotoAlbum album)
    {
        photoAlbum = album;
    }

    public int GetMostAnimalsInPic()
    {
        return mostAnimalsInPic;
    }

    public bool PhotoAlbumFull()
    {
        return photoAlbum.IsFull();
    }

    /// <summary>
    /// Mutates and returns the same dictionary it is given. For example, pending {2:1, 5:3} merged
    /// into {2:4} gives {2:5, 5:3}. The pending counts then reset, so a second call adds nothing
    /// until new photos are taken.
    /// </summary>
    public Dictionary<int, int> AddNewSpeciesToCount(Dictionary<int, int> previousCount)
    {
        foreach (var (key, value) in newSpeciesToCount)
        {
            if (previousCount.ContainsKey(key))
            {
                previousCount[key] += value;
            }
            else
            {
                previousCount.Add(key, value);
            }
        }
        newSpeciesToCount = new Dictionary<int, int>(0);
        return previousCount;
    }
}
