/*
 * Shows the album on the laptop screen as image tiles and rebuilds them after every action. Each
 * tile's first button deletes its photo. The second sells it and pops up a label for its quality
 * code. The third sells and uploads the photo when online and is hidden offline. The sell-all
 * button is rewired on every rebuild so its handlers do not pile up.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PicsOnLaptop : MonoBehaviour
{
    public GameObject qualityBlock;
    public Transform qualityTextParent;
    private GameObject photoPanel;
    public PhotoTakerNew photoTaker;
    private Dictionary<int, string> qualityIntToString;
    public GameObject imageExample;
    public static PicsOnLaptop Instance;
    public Button sellAllButton;
    public Web Web;

    private void Start()
    {
        photoPanel = transform.gameObject;
        Instance = this;
        Web = GetComponent<Web>();
    }

    public void ShowPictures()
    {
        // Activating the parent makes the laptop panel visible before it is filled.
        transform.parent.gameObject.SetActive(true);
        DeleteChildren();
        PhotoAlbum photoAlbum = photoTaker.GetCamAlbum();

        foreach (var photo in photoAlbum.photos)
        {
            var rawData = File.ReadAllBytes(photo.fileName);
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(rawData);
            GameObject pictureTemplate = Instantiate(imageExample);
            pictureTemplate.GetComponent<RawImage>().texture = tex;
            pictureTemplate.transform.SetParent(transform);
            
            // Buttons come back in hierarchy order, so the template needs at least three, ordered
            // delete, sell, upload.
            var buttons = pictureTemplate.GetComponentsInChildren<Button>();
            buttons[0].onClick.AddListener(() => photoAlbum.DeletePhoto(photo));
            buttons[0].onClick.AddListener(ShowPictures);
            buttons[1].onClick.AddListener(() => photoAlbum.SellPhoto(photo));
            buttons[1].onClick.AddListener(ShowPictures);
            // The popup is parented four levels above this panel, not to the tile, so it survives
            // the rebuild that the previous listener triggers.
            buttons[1].onClick.AddListener(() => showQuality(photo, transform.parent.parent.parent.parent));
            if (!WebPlayerData.online)
            {
                buttons[2].gameObject.SetActive(false);
            } 
            else
            {
                // Sells before starting the upload, and the rebuild runs last.
                buttons[2].onClick.AddListener(() => photoAlbum.SellPhoto(photo));
                buttons[2].onClick.AddListener(() => WebUploadPhoto(photo));
                buttons[2].onClick.AddListener(ShowPictures);
            }
            
        }
        // Removing old handlers first keeps each click from running SellAll once per earlier
        // rebuild.
        sellAllButton.onClick.RemoveAllListeners();
        sellAllButton.onClick.AddListener(photoAlbum.SellAll);
        sellAllButton.onClick.AddListener(ShowPictures);
    }
    

    private void DeleteChildren()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in transform)
        {
            children.Add(child.gameObject);
        }
        // Each photo's texture was made for its template, so it goes with it.
        children.ForEach(child => { Destroy(child.GetComponent<RawImage>().texture); Destroy(child); });
    }

    void WebUploadPhoto(PhotoObject photo)
    {
        StartCoroutine(Web.UploadPhoto(photo));
    }

    public PicsOnLaptop()
    {
        // Filled in the constructor, so the table exists before any Unity callback.
        qualityIntToString = new Dictionary<int, string>();
        qualityIntToString.Add(0, "No animal");
        qualityIntToString.Add(1, "Bad photo");
        qualityIntToString.Add(2, "Decent photo");
        qualityIntToString.Add(3, "Great Photo!");
        qualityIntToString.Add(4, "Perfect photo!");
        qualityIntToString.Add(5, "Too close...");
    }

    private void showQuality(PhotoObject photo, Transform par)
    {
        GameObject quality = Instantiate(qualityBlock, par);
        // The quality code must be 0 to 5 here, since the dictionary indexer throws for any other
        // key.
        quality.GetComponentInChildren<TextMeshProUGUI>().text = qualityIntToString[photo.quality];
        // The popup is placed at the current mouse position in screen coordinates.
        quality.transform.position = Input.mousePosition;
    }
}
