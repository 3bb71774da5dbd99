/*
 * Handles the player's per-frame input for the photo camera, the picture inventory and the Escape
 * key. A photo is a countdown in photoTimer. While it runs, Update does nothing else: it shows the
 * shutter and locks the look script once the remaining time drops below shutterTime, and fires the
 * PhotoTakerNew on the photo camera when the timer reaches zero. Escape closes the topmost open
 * screen in a fixed order and pauses only when nothing else is open. Inventory openings are
 * counted for other code to read and reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralControls : MonoBehaviour
{
    public playerUpgrades playerUpgrades;
    public UpgradesScript laptopUpgrades;
    public PauseMenu PauseMenu;
    public LaptopInteraction LaptopInteraction;
    public Camera mainCam, photoCam, scoreCam;
    public Canvas cameraOverlay, shutter, inventory;
    public Light flashlight;
    public PlayerMovement movement;
    public Text flashText;
    public Look look;
    public PicInventoryController picInventoryController;
    private HelpScreen helpScreen;
    public Transform playerTransform;
    /// <summary>
    /// Seconds the flashlight stays on before the shutter phase, added to shutterTime when flash is
    /// enabled.
    /// </summary>
    [Range(0, 1)] public float flashTime;
    public float shutterTime;
    private bool flashEnabled, inventoryOpened;
    private float photoTimer, previousPicTimer;
    private int counter, newAmountOfInventoryOpens;
    
    void Awake()
    {
        helpScreen = gameObject.GetComponentInChildren<HelpScreen>(); 
        cameraOverlay.enabled = false;
        inventory.enabled = false;
        GetComponent<CharacterController>().enabled = true;
    }
   
    void Update()
    {
        // Example: flash on, flashTime 0.5 and shutterTime 0.3 give photoTimer 0.8. The light
        // shows first, the shutter appears once under 0.3 remain, and the photo is taken at 0.
        if (photoTimer > 0) {
            photoTimer -= Time.deltaTime;
            // If the album fills during the countdown, the timer still runs out but no shutter or
            // photo follows.
            if (!photoCam.GetComponent<PhotoTakerNew>().PhotoAlbumFull())
            {
                if (!shutter.enabled && photoTimer < shutterTime)
                {
                    shutter.enabled = true;
                    look.enabled = false;
                }        
                if (photoTimer <= 0)
                {
                    photoCam.GetComponent<PhotoTakerNew>().TakePhoto(flashEnabled);
                    // Sets a one-second cooldown, since the take-photo branch below needs
                    // previousPicTimer under zero.
                    previousPicTimer = 1;
                    flashlight.enabled = false;
                    shutter.enabled = false;
                    look.enabled = true;
                }
            }
            // Returning here blocks all other input, Escape included, while a photo countdown
            // runs.
            return;
        } else {
            previousPicTimer -= Time.deltaTime;
        }

        // Check if ESC is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes only the first open screen in this order: inventory, camera overlay,
            // laptop, stats, settings, help; otherwise it resumes or pauses the game.
            if (inventoryOpened)
                CloseInventory();
            else if (cameraOverlay.enabled)
            {
                movement.putCamDown();
                cameraOverlay.enabled = !cameraOverlay.enabled;
            }
            else if (LaptopInteraction.GetLaptopOpened())
                LaptopInteraction.CloseLaptop();
            else if (PauseMenu.GetStatsOpened())
                PauseMenu.CloseStats();
            else if (PauseMenu.GetSettingsOpened())
                PauseMenu.CloseSettings();
            else if (helpScreen.opened)
                helpScreen.CloseHelp();
            else if (PauseMenu.GameIsPaused)
                PauseMenu.ResumeGame();
            else
                PauseMenu.PauseGame();
        }

        // Switch between closed and opened inventory
        if (Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.Mouse2))
        {
            // The inventory toggles only when the camera overlay is down and the game isn't
            // paused.
            if (!cameraOverlay.enabled && !PauseMenu.GameIsPaused)
            {
                if (inventoryOpened)
                    CloseInventory();
                else
                    OpenInventory();
            }
        }

        // Switch between opened camera and not
        if (Input.GetMouseButtonDown(1) && !inventory.enabled && !PauseMenu.GameIsPaused)
        {
            cameraOverlay.enabled = !cameraOverlay.enabled;
            if (cameraOverlay.enabled)
                movement.putCamUp();
            else
                movement.putCamDown();
        }

        // Switch flash state
        if (Input.GetKeyDown(KeyCode.F) && cameraOverlay.enabled && playerUpgrades.Flash)
        {
            flashEnabled = !flashEnabled;
            if (flashEnabled)
            {
                flashText.text = "ON";
            }
            else
            {
                flashText.text = "OFF";
            }
        }

        // Take photo
        if (Input.GetMouseButtonDown(0) && cameraOverlay.enabled && previousPicTimer < 0 && !photoCam.GetComponent<PhotoTakerNew>().PhotoAlbumFull())
        {
            // The shutter delay is read from the upgrade on every shot, so an upgrade applies to
            // the next photo.
            shutterTime = playerUpgrades.Shutter;
            if (flashEnabled)
            {
                photoTimer = flashTime + shutterTime ;
                flashlight.enabled = true;
            }
            else
            {
                // Without flash, the shutter and the look lock start at once instead of waiting
                // for the countdown check in Update.
                photoTimer = shutterTime;
                shutter.enabled = true;
                look.enabled = false;
            }   
        }
    }

    public bool isTakingPhoto()
    {
        return photoTimer > 0;
    }

    public int GetNewInventoryOpens()
    {
        return newAmountOfInventoryOpens;
    }

    public void ResetNewInventoryOpens()
    {
        newAmountOfInventoryOpens = 0;
    }

    public void OpenInventory(){
        inventory.enabled = true;
        look.enabled = false;
        picInventoryController.DrawPictures();
        inventoryOpened = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Counts openings since the last ResetNewInventoryOpens.
        newAmountOfInventoryOpens++;
    }

    public void CloseInventory(){
        inventory.enabled = false;
        look.enabled = true;
        inventoryOpened = false;
        // Re-locks and hides the cursor that OpenInventory freed.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public bool GetInventoryOpened()
    {
        return inventoryOpened;
    }

    public bool readFlash()
    {
        return flashEnabled;
    }
}
