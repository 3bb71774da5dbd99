/*
 * Saves and restores the player's progress as a JSON text file under the application's persistent
 * data folder. Director gathers the album, statistics, upgrades, area unlocks, teleporter states
 * and position into a Save, turns it into JSON with JsonUtility, and passes the string to
 * SaveSystem, which writes save.txt in a per-mode folder. In offline mode, Awake reads that file
 * back, keeps the album, areas, teleporters and statistics in fields for other components to
 * fetch, and moves the player. SaveSystem.initialize must run before Save or Load, because both
 * build their path from the folder it sets. Quitting the application triggers a save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Save
{
    public PhotoAlbum album;
    public S_Statistics statistics;
    public Vector3 position;
    public List<int> area_unlocks;
    public List<int> teleporters;

    public Save()
    {
        // Four zeroed slots by default, matching the four-entry defaults Director keeps for areas
        // and teleporters.
        area_unlocks = new List<int> { 0, 0, 0, 0 };
        teleporters = new List<int> { 0, 0, 0, 0 };
    }
}

public static class SaveSystem
{
    private static string savesDir = "empty";

    public static void initialize(string toFolder)
    {
        // dataPath from Director carries its own leading and trailing slashes, so offline this
        // yields persistentDataPath + "/saves//offline/".
        savesDir = Application.persistentDataPath + "/saves/" + toFolder;

        if (!System.IO.Directory.Exists(savesDir))
        {
            // CreateDirectory also makes any missing parent folders, such as saves itself on the
            // first run.
            System.IO.Directory.CreateDirectory(savesDir);
        }
    }
    
    public static void Save(string saveString)
    {
        // Overwrites any earlier save.txt completely, so each folder holds a single save.
        System.IO
            .File
            .WriteAllText(savesDir + "/save.txt" , saveString);
            Debug.Log("saved @ " + savesDir);
    }
    public static string Load()
    {
        if (System.IO.File.Exists(savesDir + "/save.txt")){
            Debug.Log("loaded from " + savesDir);
            return System.IO
                  .File
                  .ReadAllText(savesDir + "/save.txt");
        }else{
            Debug.Log("No save found.");
            // A null result tells LoadGame there is nothing to restore.
            return null;
        }
            
    }
}

[System.Serializable]
public class S_Statistics
{
    public int totMoneyEarned;
    public int totPhotosTaken;
    public int totPhotosSold;
    public int totPhotosDeleted;
    public int highestScorePhoto;
    public int maxAnimalsInPhoto;

    public int timesLaptopOpened;
    public int timesInventoryOpened;

    /// <summary>
    /// keys and values are parallel lists holding a species-to-count map, since JsonUtility does
    /// not serialize Dictionary.
    /// </summary>
    public List<int> keys;
    public List<int> values;

    public int zoomAmount;
    public int flash;
    public int camRoll;
    public int shutter;
    public int speed;
    public int clock;

    public HashSet<int> areaTagsUnlocked;

    public Dictionary<int, int> getSpeciesToCount()
    {
        // Pairs keys and values by index to rebuild the map, so values must be at least as long as
        // keys. A repeated key makes ToDictionary throw.
        return keys.Select((k, i) => new { k, v = values[i] }).ToDictionary(x => x.k, x => x.v);
    }

    public void setSpeciesToCount(Dictionary<int, int> input)
    {
        // An empty input leaves the previous lists untouched, so the constructor's four zero
        // entries survive.
        if (input.Count > 0)
        {
            keys = input.Keys.ToList();
            values = input.Values.ToList();
        }
    }

    public S_Statistics()
    {
        keys = new List<int>{0, 1, 2, 3};
        values = new List<int>{0, 0, 0, 0};
    }
}
public class Director : MonoBehaviour
{
    private GameObject player;
    private Statistics statistics;
    private playerUpgrades playerUpgrades;
    private PhotoTakerNew photoTakerNew;
    private SetOverlay photoOverlay;
    private UpgradesScript upgradeScript;
    private AreaRequirements areaRequirements;
    /// <summary>
    /// Four zeroed entries until LoadGame replaces them with the saved lists.
    /// </summary>
    private List<int> areas = new List<int> { 0, 0, 0, 0 };
    private List<int> teleporters = new List<int> { 0, 0, 0, 0 };
    public PhotoAlbum loadAlbum;

    /// <summary>
    /// Stays null until a save file has been loaded; playerUpgrades checks for null before
    /// restoring upgrades.
    /// </summary>
    private S_Statistics loadStats;

    //the debugging fields are used to know in what state the game is running
    //in the editor. The bools and strings below are set in the UI and have no function
    //in game.
    [Header("Debugging Fields")]
    [SerializeField][Tooltip("Holds whether we are playing online or offline (playmode).")]
    private bool online;
    [SerializeField][Tooltip("Holds the `userID` of the online account.")]
    private string userID;
    [SerializeField][Tooltip("Holds the path depending on playmode.")]
    private string dataPath = "/offline/";

    private void Awake()
    {
        player = GameObject.Find("Player");
        statistics = player.GetComponentInChildren<Statistics>();
        photoOverlay= player.GetComponentInChildren<SetOverlay>();
        playerUpgrades = player.GetComponentInChildren<playerUpgrades>();
        photoTakerNew = player.GetComponentInChildren<PhotoTakerNew>();
        upgradeScript = player.GetComponentInChildren<UpgradesScript>(true);
        areaRequirements= player.GetComponentInChildren<AreaRequirements>(); 
        // Online sessions skip the local file, and playerUpgrades.Awake takes the data from
        // WebPlayerData instead.
        if (!WebPlayerData.online)
            LoadGame();
    }

    /// <summary>
    /// Picks the save subfolder: one folder per user ID online, /offline/ otherwise.
    /// </summary>
    private void switchMode(bool isOnline, string userID)
    {
        if (isOnline)
        {
            dataPath = "/" + userID + "/";
            online = true;
            return;
        }
        dataPath = "/offline/";
        online = false;
    }

    /// <summary>
    /// Builds a fresh S_Statistics and lets Statistics and playerUpgrades each write their own
    /// fields into it. The position comes from the player found in Awake, not from an argument.
    /// </summary>
    public Save createSave(PhotoAlbum album, Statistics statistics, playerUpgrades playerUpgrades, AreaRequirements areaRequirements)
    {
        var save = new Save();
        var stats = new S_Statistics();
        
        statistics.p_SaveStatistics(stats);
        playerUpgrades.p_SaveUpgrades(stats);
        save.position = player.transform.position;
        save.album = album;
        save.statistics = stats;
        save.area_unlocks = areaRequirements.getAreaUnlocks();
        save.teleporters = areaRequirements.getTPEnables();
        return save;
    }

    void Update()
    {
    }

    public void SaveGame()
    {
        string save = JsonUtility.ToJson(createSave(photoTakerNew.GetCamAlbum(), statistics, playerUpgrades, areaRequirements));
        // Runs before every save so the folder follows the current dataPath and is created if
        // missing.
        SaveSystem.initialize(dataPath);
        SaveSystem.Save(save);
    }


    public void LoadGame()
    {

        SaveSystem.initialize(dataPath);
        
        string save = SaveSystem.Load();
        if( save != null)
        {
            Save load = JsonUtility.FromJson<Save>(save);
            loadAlbum = load.album;
            areas = load.area_unlocks;
            teleporters = load.teleporters;
            
            loadStats = load.statistics;
            // Awake runs before any Start, so loadStats and loadAlbum are already set when
            // playerUpgrades.Start and SetOverlay.Start read them.
            upgradeScript.p_UpdateUpgrades();
            player.transform.position = load.position;
        }

    }

    public List<int> getOfflineAreas()
    {
        // Returns the live list, not a copy, so callers see and share later changes.
        return areas;
    }

    public List<int> getOfflineTPs()
    {
        return teleporters;
    }

    public S_Statistics getOfflineStats()
    {
        return loadStats;
    }

    void OnApplicationQuit()
    {
        // Saves on every quit, whichever mode is active.
        this.SaveGame();
    }
}
