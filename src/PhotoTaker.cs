/*
 * Captures 256×256 snapshots (or the target texture's size) from its own camera a frame at a time.
 * CallTakePhoto only activates the camera object. The next LateUpdate renders it, reads the pixels
 * into a texture, converts them to gamma space, wraps the result in a Sprite appended to mySprites
 * and deactivates the camera again. Any active frame therefore yields exactly one capture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PhotoTaker : MonoBehaviour
{
    private Camera photoCam;
    private int resWidth = 256;
    private int resHeight = 256;
    private Sprite mySprite;

    public List<Sprite> mySprites;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    void Awake()
    {
        photoCam = GetComponent<Camera>();
        // A target texture is required for the capture read; an existing one decides the
        // resolution, otherwise one is created with a 24-bit depth buffer.
        if (photoCam.targetTexture == null)
        {
            photoCam.targetTexture = new RenderTexture(resWidth, resHeight, 24);
        }
        else
        {
            resWidth = photoCam.targetTexture.width;
            resHeight = photoCam.targetTexture.height;
        }
        // Starts inactive so LateUpdate captures nothing until CallTakePhoto.
        photoCam.gameObject.SetActive(false);
    }

    public void CallTakePhoto()
    {
        photoCam.gameObject.SetActive(true);
    }
    
    private void LateUpdate()
    {
        if (photoCam.gameObject.activeInHierarchy)
        {
            var photo = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false, true);

            photoCam.Render();
            // ReadPixels copies from the active RenderTexture, so the camera's target must be made
            // active after rendering.
            RenderTexture.active = photoCam.targetTexture;
            photo.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            Color[] pix = photo.GetPixels();
            for (int i = 0; i < pix.Length; ++i)
            {
                // The texture is created as linear, so each colour is converted to gamma space
                // before it is stored.
                pix[i] = pix[i].gamma;
            }

            photo.SetPixels(pix);
            photo.Apply();
            // Pivot at the centre and 100 pixels per unit.
            mySprite = Sprite.Create(photo, new Rect (0.0f, 0.0f, photo.width, photo.height), new Vector2(0.5f, 0.5f),
                100);
            mySprites.Add(mySprite);
            Debug.Log("Photo taken!");
            photoCam.gameObject.SetActive(false);
        }
    }

    private string PhotoName()
    {
        return string.Format("{0}/Photos/snap_{1}x{2}_{3}.png", 
            Application.dataPath, resWidth, resHeight,
            DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss"));
    }
}
