/*
 * Shows or hides the player's interaction icon, choosing its sprite from the interaction type an
 * ActionTrigger passes in. The icon starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Prompter : MonoBehaviour
{
    [SerializeField] private GameObject iImage;
    [SerializeField] private Sprite neutral, door, light, laptop;

    public enum interactionType
    {
        hand, door, light, laptop
    }
    
    void Awake()
    {
        iImage.SetActive(false);
    }

    //Shows the type of interaction that can be performed
    public void showInteraction(interactionType interType)
    {
        iImage.SetActive(true);
        // Each enum value maps to one serialized sprite, with hand using the neutral sprite.
        switch (interType)
        {
            case interactionType.hand:
                iImage.GetComponent<Image>().sprite = neutral;
                break;
            case interactionType.door:
                iImage.GetComponent<Image>().sprite = door;
                break;
            case interactionType.light:
                iImage.GetComponent<Image>().sprite = light;
                break;
            case interactionType.laptop:
                iImage.GetComponent<Image>().sprite = laptop;
                break;
        }
    }
    public void hideInteraction(){
        iImage.SetActive(false);
    }
}
