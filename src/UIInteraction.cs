using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class UIInteraction : MonoBehaviour
{
    public Canvas scrollUI;
    public GameObject container;
    public PhotoTaker pt;
    public GameObject CamImg;
    Image MyImage;
    public Sprite sprite;
     int i;

    void Start()
    {
        scrollUI.gameObject.SetActive(false);
        // The copy made here is not kept; thumbnails go into the container object itself.
        Instantiate(container);


    }

    // Update is called once per frame
    void Update()
    {
        // If button 'I' pressed, scroll appears
        if (Input.GetKeyDown(KeyCode.I)) {
            if (scrollUI.gameObject.activeInHierarchy) 
            {
                ResumeGame();

                Cursor.lockState = CursorLockMode.Locked;
                scrollUI.gameObject.SetActive(false);

                // Destroying the thumbnails on close keeps the next opening from showing
                // duplicates.
                foreach (Transform child in container.transform) {
                    Destroy(child.gameObject);
                }

            }
            
            else
            {
                PauseGame();

                Cursor.lockState = CursorLockMode.None;
                scrollUI.gameObject.SetActive(true);
                
                for (i = 1; i <= pt.mySprites.Count; i++) 
                {
                    // Each CamImg's first child must carry the Image that shows sprite i-1.
                    MyImage = Instantiate(CamImg, container.transform).transform.GetChild(0).gameObject.GetComponent<Image>();
                    MyImage.sprite = pt.mySprites[i-1];
                }
               
            }
        }
 
    }
    void PauseGame()
    {
        Time.timeScale = 0;
    }

    void ResumeGame()
    {
        Time.timeScale = 1;
    }
}
