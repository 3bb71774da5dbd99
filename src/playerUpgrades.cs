/*
 * Holds the player's current upgrade values (zoom, flash, camera roll, shutter, speed and clock),
 * starting from fixed defaults in Awake. Online, Awake restores the position and upgrade levels
 * from WebPlayerData through the laptop's UpgradesScript. Offline, Start restores them from the
 * statistics Director loaded. Saving and offline loading go through the UpgradesScript found among
 * the children, which supplies and takes the integer values stored in S_Statistics. Update shows
 * or hides the clock object to match the clock flag.
 */
using UnityEngine;

public class playerUpgrades : MonoBehaviour
{
    private float zoomAmount;
    private bool flash;
    private int camRoll;
    private float shutter;
    private float speed;
    private bool clock;

    public GameObject clockObject;

    public Transform playerTransform;
    public UpgradesScript laptopUpgrades;
    private UpgradesScript upgradesScript;

    private void Awake()
    {
        zoomAmount = 1.0f;
        flash = false;
        camRoll = 2;
        shutter = 0.8f;
        // PlayerMovement reads this speed every frame, so a change takes effect on the next frame.
        speed = 4f;
        clock = false;
        // This UpgradesScript is found among the children and is separate from the inspector-set
        // laptopUpgrades. Saving and offline loading use this one; online loading uses
        // laptopUpgrades.
        upgradesScript = gameObject.GetComponentInChildren<UpgradesScript>();
        if (WebPlayerData.online)
        {
            playerTransform.position = WebPlayerData.playerLoc;

            // Each stored online level is passed minus one, so a stored 1 arrives as 0.
            laptopUpgrades.loadSetCam(WebPlayerData.intData["inventoryUpgrade"] - 1);
            laptopUpgrades.loadSetZoom(WebPlayerData.intData["zoomUpgrade"] - 1);
            laptopUpgrades.loadSetFlash(WebPlayerData.intData["flashUpgrade"] - 1);
            laptopUpgrades.loadSetShutter(WebPlayerData.intData["shutterUpgrade"] - 1);
            laptopUpgrades.loadSetSpeed(WebPlayerData.intData["speedUpgrade"] - 1);
            laptopUpgrades.loadSetClock(WebPlayerData.intData["clockUpgrade"] - 1);
        }
    }

    private void Start()
    {
        // Runs in Start so Director.Awake has already loaded the save. stats stays null when no
        // save file existed, and the defaults from Awake are kept.
        if (!WebPlayerData.online)
        {
            Director director = FindObjectOfType<Director>();
            S_Statistics stats = director.getOfflineStats();
            if (stats != null)
                p_LoadUpgrades(stats);
        }
    }

    private void Update()
    {
        // Clock visibility follows the flag every frame, so setting Clock shows the object without
        // any further call.
        clockObject.SetActive(clock);
    }

    public float ZoomAmount
    {
        get => zoomAmount;
        set => zoomAmount = value;
    }

    public bool Flash
    {
        get => flash;
        set => flash = value;
    }

    public int CameraRoll
    {
        get => camRoll;
        set => camRoll = value;
    }

    public float Shutter
    {
        get => shutter;
        set => shutter = value;
    }

    public float Speed
    {
        get => speed;
        set => speed = value;
    }

    public bool Clock
    {
        get => clock;
        set => clock = value;
    }

    /// <summary>
    /// Values come from UpgradesScript rather than from the private fields here.
    /// </summary>
    public void p_SaveUpgrades(S_Statistics statisticsToSave)
    {
        statisticsToSave.camRoll = upgradesScript.saveGetCam();
        statisticsToSave.zoomAmount = upgradesScript.saveGetZoom();
        statisticsToSave.flash = upgradesScript.saveGetFlash();
        statisticsToSave.shutter = upgradesScript.saveGetShutter();
        statisticsToSave.speed = upgradesScript.saveGetSpeed();
        statisticsToSave.clock = upgradesScript.saveGetClock();
    }

    public void p_LoadUpgrades(S_Statistics load)
    {
        upgradesScript.loadSetCam(load.camRoll);
        upgradesScript.loadSetZoom(load.zoomAmount);
        upgradesScript.loadSetFlash(load.flash);
        upgradesScript.loadSetShutter(load.shutter);
        upgradesScript.loadSetSpeed(load.speed);
        upgradesScript.loadSetClock(load.clock);
    }
}
