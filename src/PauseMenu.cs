/*
 * Pauses and resumes the game and moves between the pause menu, stats and settings panels, and
 * saves progress on quit. Pausing and resuming change the global time scale, cursor lock, audio
 * pause and HUD visibility together, and the static GameIsPaused flag exposes that state to other
 * code. Quitting calls ResumeGame first. Online, it copies statistics, camera upgrades, area
 * unlocks, teleport enables, money and player position into WebPlayerData.intData and starts the
 * server save coroutine. Offline, it saves through the Director and loads the title scene.
 * ReadStats fills the stats panel with values from the same Statistics getters that the online
 * save parses.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    /// <summary>
    /// Static, so it is shared across scenes and readable without a reference; it is set only by
    /// PauseGame and ResumeGame.
    /// </summary>
    public static bool GameIsPaused = false;

    /// <summary>
    /// Set in Start, so it is null before the first frame and, if several instances exist, refers
    /// to whichever started last.
    /// </summary>
    public static PauseMenu Instance;

    public GameObject pauseMenuUI;
    public GameObject statsUI;
    public GameObject settingsUI;
    public GameObject HUD;
    public Statistics Statistics;
    public Web Web;
    public Transform playerTransform;
    public UpgradesScript laptopUpgrades;
    public AreaRequirements areaReqs;
    /// <summary>
    /// Track whether a sub-panel replaced the pause menu; GetStatsOpened and GetSettingsOpened read
    /// them.
    /// </summary>
    private bool StatsOpened;
    private bool settingsOpened;

    void Start()
    {
        Instance = this;
        // Replaces any Web reference assigned in the Inspector with the Web component on this same
        // object, which must exist for the online save to start.
        Web = GetComponent<Web>();
    }

    public void ResumeGame()
    {
        pauseMenuUI.SetActive(false);
        // The close handlers for stats and settings turn the menu's Animator off when they show
        // the menu again; turning it back on here lets the next pause animate as usual.
        pauseMenuUI.GetComponent<Animator>().enabled = true;
        // A time scale of 1 restores normal time flow after PauseGame set it to 0.
        Time.timeScale = 1f;
        GameIsPaused = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        AudioListener.pause = false;
        HUD.SetActive(true);
    }

    public void PauseGame()
    {
        pauseMenuUI.SetActive(true);
        // With a time scale of 0, Time.deltaTime-based motion and physics stop, while UI input
        // still works.
        Time.timeScale = 0f;
        GameIsPaused = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        AudioListener.pause = true;
        HUD.SetActive(false);
    }

    public void QuitGame()
    {
        Debug.Log("Quitting game...");
        // Runs first so that time scale, audio and cursor are already back to normal whether the
        // save runs online or offline.
        ResumeGame();
        if (WebPlayerData.online)
        {
            // gather up all the data
            Debug.Log("Gathering data...");
            // The saved location is the current player position raised 2 units on the y axis.
            WebPlayerData.playerLoc = playerTransform.position + new Vector3(0, 2, 0);
            Debug.Log("Player location: " + WebPlayerData.playerLoc);
            // Statistics
            WebPlayerData.intData["totMoneyEarned"] = int.Parse(Statistics.GetTotalEarned());
            WebPlayerData.intData["totPhotosTaken"] = int.Parse(Statistics.GetPhotosTaken());
            WebPlayerData.intData["totPhotosSold"] = int.Parse(Statistics.GetPhotosSold());
            WebPlayerData.intData["totPhotosDeleted"] = int.Parse(Statistics.GetPhotosDeleted());
            WebPlayerData.intData["highestScorePhoto"] = int.Parse(Statistics.GetHighestScorePhoto());
            WebPlayerData.intData["maxAnimalsInPhoto"] = int.Parse(Statistics.GetMaxAnimalsInPhoto());
            WebPlayerData.intData["timesLaptopOpened"] = int.Parse(Statistics.GetTimesLaptopOpened());
            WebPlayerData.intData["timesInventoryOpened"] = int.Parse(Statistics.GetTimesInventoryOpened());
            foreach (var (key, value) in Statistics.GetSpeciesToCount())
            {
                // Each species id becomes its own key, for example id 3 with a count of 5 is
                // stored as "animalCount3" = 5.
                WebPlayerData.intData["animalCount" + key] = value;
            }
            // Upgrades
            WebPlayerData.intData["zoomUpgrade"] = laptopUpgrades.saveGetZoom() + 1;
            WebPlayerData.intData["inventoryUpgrade"] = laptopUpgrades.saveGetCam() + 1;
            WebPlayerData.intData["flashUpgrade"] = laptopUpgrades.saveGetFlash() + 1;
            WebPlayerData.intData["shutterUpgrade"] = laptopUpgrades.saveGetShutter() + 1;
            WebPlayerData.intData["speedUpgrade"] = laptopUpgrades.saveGetSpeed() + 1;
            WebPlayerData.intData["clockUpgrade"] = laptopUpgrades.saveGetClock() + 1;
            // Unlocked areas
            List<int> unlocks = areaReqs.getAreaUnlocks();
            // Both area lists are read by position 0 to 3, so each must have at least four entries
            // or indexing throws.
            WebPlayerData.intData["JungleUnlock"] = unlocks[0];
            WebPlayerData.intData["beachUnlock"] = unlocks[1];
            WebPlayerData.intData["mythicalUnlock"] = unlocks[2];
            WebPlayerData.intData["MountainUnlock"] = unlocks[3];
            List<int> tpEnables = areaReqs.getTPEnables();
            WebPlayerData.intData["JungleTPEnabled"] = tpEnables[0];
            WebPlayerData.intData["BeachTPEnabled"] = tpEnables[1];
            WebPlayerData.intData["MythicalTPEnabled"] = tpEnables[2];
            WebPlayerData.intData["MountainTPEnabled"] = tpEnables[3];
            // Money
            WebPlayerData.intData["money"] = playerTransform.GetComponentInChildren<PhotoTakerNew>().GetCamAlbum().Money;
            // Prepare to upload to the server
            WebPlayerData.UploadGather();
            // Reads the "userId" key, which must already be in intData or the lookup throws.
            Debug.Log("Starting save for id: " + WebPlayerData.intData["userId"]);
            StartCoroutine(Web.ServerSave());
        }
        else
        {
            // The offline path requires a Director in the scene; FindObjectOfType returns null
            // otherwise and SaveGame would throw.
            FindObjectOfType<Director>().SaveGame();
            SceneManager.LoadScene("TitleScreen");
            // LoadScene completes on a later frame, so these cursor changes still run in the
            // current frame before the title screen appears.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Debug.Log("Quit offline game complete!");
        }

    }

    public void Logout()
    {
        // Only changes scene and cursor; unlike QuitGame it writes no save data.
        SceneManager.LoadScene("TitleScreen");
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Debug.Log("Quit online game complete!");
    }

    public void OpenStats()
    {
        pauseMenuUI.SetActive(false);
        statsUI.SetActive(true);
        StatsOpened = true;
        // Refreshed every time the panel opens, so the values are current as of that moment.
        ReadStats();
    }

    public void CloseStats()
    {
        pauseMenuUI.SetActive(true);
        // Disabling the Animator keeps the menu from animating again when it comes back from a
        // sub-panel.
        pauseMenuUI.GetComponent<Animator>().enabled = false;
        statsUI.SetActive(false);
        StatsOpened = false;
    }

    public void OpenSettings()
    {
        pauseMenuUI.SetActive(false);
        settingsUI.SetActive(true);
        settingsOpened = true;
    }

    public void CloseSettings()
    {
        pauseMenuUI.SetActive(true);
        pauseMenuUI.GetComponent<Animator>().enabled = false;
        settingsUI.SetActive(false);
        settingsOpened = false;
    }

    /// <summary>
    /// Lets other code check whether the stats panel is showing instead of the pause menu.
    /// </summary>
    public bool GetStatsOpened()
    {
        return StatsOpened;
    }

    public bool GetSettingsOpened()
    {
        return settingsOpened;
    }

    private void ReadStats()
    {
        // Each Find path must match the hierarchy names exactly; a missing object makes Find
        // return null and GetComponent then throws.
        statsUI.transform.Find("Background/StatField (totalmoney)/TotalMoneyValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetTotalEarned();
        statsUI.transform.Find("Background/StatField (totalphotos)/TotalPhotosValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetPhotosTaken();
        statsUI.transform.Find("Background/StatField (totalSold)/TotalSoldValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetPhotosSold();
        statsUI.transform.Find("Background/StatField (totalDeleted)/TotalDeletedValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetPhotosDeleted();
        statsUI.transform.Find("Background/StatField (highscorePhoto)/HighScorePhotoValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetHighestScorePhoto();
        statsUI.transform.Find("Background/StatField (maxAnimalPhoto)/maxAnimalPhotoValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetMaxAnimalsInPhoto();
        statsUI.transform.Find("Background/StatField (timesLaptopOpened)/timesLaptopOpenedValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetTimesLaptopOpened();
        statsUI.transform.Find("Background/StatField (timesInventoryOpened)/timesInventoryOpenedValue").GetComponent<TextMeshProUGUI>().text = Statistics.GetTimesInventoryOpened();
        // The species lookups below read keys 0 to 11 directly, so every key must be present; the
        // indexer throws KeyNotFoundException for an absent key instead of showing 0.
        Dictionary<int, int> speciesToCount = Statistics.GetSpeciesToCount();
        // really dirty handwritten code
        statsUI.transform.Find("Background/StatField (yeti)/yetiValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[0].ToString();
        statsUI.transform.Find("Background/StatField (fox)/foxValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[1].ToString();
        statsUI.transform.Find("Background/StatField (deer)/deerValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[2].ToString();
        statsUI.transform.Find("Background/StatField (dove)/doveValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[3].ToString();
        statsUI.transform.Find("Background/StatField (spider)/spiderValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[4].ToString();
        statsUI.transform.Find("Background/StatField (giraffe)/giraffeValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[5].ToString();
        statsUI.transform.Find("Background/StatField (tiger)/tigerValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[6].ToString();
        statsUI.transform.Find("Background/StatField (horse)/horseValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[7].ToString();
        statsUI.transform.Find("Background/StatField (snake)/snakeValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[8].ToString();
        statsUI.transform.Find("Background/StatField (polarBear)/polarBearValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[9].ToString();
        statsUI.transform.Find("Background/StatField (penguin)/penguinValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[10].ToString();
        statsUI.transform.Find("Background/StatField (cat)/catValue").GetComponent<TextMeshProUGUI>().text = speciesToCount[11].ToString();
    }
}
