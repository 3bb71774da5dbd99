/*
 * Drives the viewfinder HUD. It sizes the left and right side panels so the uncovered middle
 * matches the photo texture's aspect. Each frame it shows the zoom level, the remaining album
 * space and the flash state. The album comes from PhotoTakerNew, or in offline mode from the one
 * Director loaded. p_UpdateAlbum fetches it again from the camera.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SetOverlay : MonoBehaviour
{
    public RectTransform right;
    public RectTransform left;
    public RenderTexture photoTexture;
    public Camera mainCam;
    private ZoomControl zoomControl;
    private GeneralControls generalControls;
    private PhotoAlbum album;
    public Text zoomText;
    public Text capText;
    public Text flash;

    public void p_UpdateAlbum() {
        album = GameObject.Find("Player").GetComponentInChildren<PhotoTakerNew>().GetCamAlbum();
    }

    void Awake()
    {
        zoomControl = GameObject.Find("Player").GetComponentInChildren<ZoomControl>();
        generalControls = GameObject.Find("Player").GetComponent<GeneralControls>();
    }

    void Start()
    {
        album = GameObject.Find("Player").GetComponentInChildren<PhotoTakerNew>().GetCamAlbum();

        left.sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
        right.sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
        
        float texHeight = photoTexture.height;
        float texWidth = photoTexture.width;

        // The fraction of screen width not taken by a photo-aspect area at full height: a
        // 1920×1080 screen with a square texture gives 1 - 1080/1920 = 0.4375.
        var xScale = 1 - mainCam.pixelHeight * (texWidth / texHeight) / mainCam.pixelWidth;
        
        right.localScale = new Vector3(xScale, 1, 1);
        left.localScale = new Vector3(xScale, 1, 1);

        // Director.Awake has already run LoadGame by now, so loadAlbum is set if a save file
        // existed.
        if (!WebPlayerData.online)
        {
            Director director = FindObjectOfType<Director>();
            if (director.loadAlbum != null)
                album = director.loadAlbum;
        }
    }

    void Update()
    {
        zoomText.text = string.Format("{0:N1}x", zoomControl.readZoom());
        // Shows how many more photos fit: the album cap minus the photos stored.
        capText.text = (album.cap - album.photos.Count).ToString();
        if (generalControls.readFlash())
        {
            flash.text = "ON";
        } else
        {
            flash.text ="OFF";
        }
    }
}
