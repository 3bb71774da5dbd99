/*
 * Rebuilds the inventory grid from the camera album whenever ShowPictures is called. It loads each
 * photo's PNG file into a new texture on a copy of the template and wires the copy's button to
 * delete that photo and then rebuild. The delete-all button is rewired on each rebuild.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PicsInInventory : MonoBehaviour
{
    public PhotoTakerNew photoTaker;
    public GameObject imageExample;
    public Button deleteAllButton;
    public GridLayoutGroup layoutGroup;

    public void ShowPictures()
    {
        DeleteChildren();
        PhotoAlbum photoAlbum = photoTaker.GetCamAlbum();

        foreach (var photo in photoAlbum.photos)
        {
            var rawData = File.ReadAllBytes(photo.fileName);
            Texture2D tex = new Texture2D(1, 1);
            // LoadImage resizes the 1×1 placeholder to the PNG's own size.
            tex.LoadImage(rawData);
            GameObject pictureTemplate = Instantiate(imageExample);
            pictureTemplate.GetComponent<RawImage>().texture = tex;
            pictureTemplate.transform.SetParent(transform);
            
            var buttons = pictureTemplate.GetComponentInChildren<Button>();
            // The foreach variable is fresh in each iteration, so each button deletes its own
            // photo; the delete listener is added before the rebuild so it runs first.
            buttons.onClick.AddListener(() => photoAlbum.DeletePhoto(photo));
            buttons.onClick.AddListener(ShowPictures);
        }
        
        // Clearing first keeps repeated rebuilds from stacking duplicate delete-all handlers.
        deleteAllButton.onClick.RemoveAllListeners();
        deleteAllButton.onClick.AddListener(photoAlbum.DeleteAll);
        deleteAllButton.onClick.AddListener(ShowPictures);
    }

    private void DeleteChildren()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in transform)
        {
            children.Add(child.gameObject);
        }
        // Destroy is deferred to the end of the frame; the collected list avoids changing the
        // transform while iterating it. Each photo's texture was made for its template, so it goes
        // with it.
        children.ForEach(child => { Destroy(child.GetComponent<RawImage>().texture); Destroy(child); });
    }
}
