/*
 * Acts as the interactable for a laptop. doAction from the sibling ActionTrigger opens the laptop
 * screen, and leaving the trigger area closes it. While the screen is open, the HUD and the
 * player's GeneralControls and Look scripts are disabled and the cursor is freed. The trigger is
 * also put into bypass, so its Update sends the exit action on E or Escape. Each opening is
 * counted for other code to read and reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaptopInteraction : MonoBehaviour, IAct
{
    private ActionTrigger interactionTrigger;
    public GameObject player;
    public Canvas laptopUI;
    public Canvas HUD;
    public Canvas Inventory;
    public float interactionDistance;
    public PicsOnLaptop picsOnLaptopScript;
    public Button photosButton;
    private GeneralControls controlScript;
    private Look lookScript;
    private bool LaptopOpened;
    private int newAmountOfLaptopOpens;


    // Start is called before the first frame update
    void Start()
    {
        // The ActionTrigger is found among the children of the same parent, the same group from
        // which the trigger collects its IAct components.
        interactionTrigger = gameObject.transform.parent.GetComponentInChildren<ActionTrigger>();
        newAmountOfLaptopOpens = 0;
        laptopUI.enabled = false;
        controlScript = player.GetComponent<GeneralControls>();
        lookScript = player.GetComponent<Look>();
    }
   
    public void doAction(){
        // The player scripts are fetched again on every action, so they are set even if doAction
        // runs before Start.
        controlScript = player.GetComponent<GeneralControls>();
        lookScript = player.GetComponent<Look>();
        // The laptop won't open while it is already shown or while the inventory canvas or
        // inventory flag is on.
        if (!laptopUI.enabled && !Inventory.enabled && !controlScript.GetInventoryOpened())
        {
            Debug.Log("OPEN LAPTOP ");
            OpenLaptop();
        }
    }

    public void doEntry(){
        //Now handled in the actionTrigger
    }

    public void doExit(){
        if (laptopUI.enabled)
        {
            Debug.Log("CLOSE LAPTOP");
            CloseLaptop();
        }
    }

    //Toggle laptop ui
    public void OpenLaptop()
    {
        laptopUI.enabled = true;
        picsOnLaptopScript.ShowPictures();
        photosButton.Select();
        HUD.enabled = false;
        controlScript.enabled = false;
        lookScript.enabled = false;
        LaptopOpened = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        newAmountOfLaptopOpens++;
        // Bypass makes the trigger skip its raycast and route E or Escape to doExit, which closes
        // the laptop.
        interactionTrigger.bypass();
    }

    //Toggle laptop ui
    public void CloseLaptop()
    {
        laptopUI.enabled = false;
        HUD.enabled = true;
        controlScript.enabled = true;
        lookScript.enabled = true;
        LaptopOpened = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Clearing bypass returns the trigger to raycast-based prompting.
        interactionTrigger.removeByPass();
    }

    public int GetNewLaptopOpens()
    {
        return newAmountOfLaptopOpens;
    }

    public void ResetNewLaptopOpens()
    {
        newAmountOfLaptopOpens = 0;
    }

    public bool GetLaptopOpened()
    {
        return LaptopOpened;
    }
}
