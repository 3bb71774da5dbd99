/*
 * Shows the right compass marker for one area's teleporter. On Start it reads per-area unlock and
 * teleport-enabled flags, from WebPlayerData online or from the Director offline. For an unlocked
 * area it shows the area marker, or, once teleport is enabled, the teleporter marker, and it also
 * moves both teleporter objects onto their spawn points. doAction, called through IAct, does that
 * enabling at once and reports the area to AreaRequirements.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeleportSpawn : MonoBehaviour, IAct
{
    /// <summary>
    /// This is the index into the flag lists; the online keys give the order jungle, beach,
    /// mythical, mountain.
    /// </summary>
    public int areaIndex;
    public Transform SpawnPointbegin;
    public Transform SpawnPointtarget;
    public GameObject Teleportbegin;
    public GameObject Teleporttarget;
    public CompassMarker TPmarker;
    public CompassMarker areaMarker;
    public AreaRequirements areaReqs;

    public void Start() {

        List<int> areaUnlocked = new() { 0, 0, 0, 0 };
        List<int> TPEnabled = new() { 0, 0, 0, 0 };
        if (WebPlayerData.online) {
            areaUnlocked = new() { WebPlayerData.intData["JungleUnlock"], WebPlayerData.intData["beachUnlock"],
                WebPlayerData.intData["mythicalUnlock"], WebPlayerData.intData["MountainUnlock"] };
            TPEnabled = new() { WebPlayerData.intData["JungleTPEnabled"], WebPlayerData.intData["BeachTPEnabled"],
                WebPlayerData.intData["MythicalTPEnabled"], WebPlayerData.intData["MountainTPEnabled"] };
        } else {
            Director d = FindObjectOfType<Director>();
            areaUnlocked = d.getOfflineAreas();
            TPEnabled = d.getOfflineTPs();
        }
        // A locked area changes nothing here, so the markers and teleporters stay as placed in the
        // scene.
        if (areaUnlocked[areaIndex] == 1) {
            if (TPEnabled[areaIndex] == 0) {
                TPmarker.gameObject.SetActive(false);
                areaMarker.gameObject.SetActive(true);
            } else {
                TPmarker.gameObject.SetActive(true);
                areaMarker.gameObject.SetActive(false);
                // Teleporters are only moved into place when enabled, matching what doAction does
                // on activation.
                Teleportbegin.transform.position = SpawnPointbegin.transform.position;
                Teleporttarget.transform.position = SpawnPointtarget.transform.position;
            }
        }
    }

    public void doAction()
	{
		Teleportbegin.transform.position = SpawnPointbegin.transform.position;
		Teleporttarget.transform.position = SpawnPointtarget.transform.position;
		TPmarker.gameObject.SetActive(true);
		areaMarker.gameObject.SetActive(false);
		areaReqs.activateTP(areaIndex);
	}

	public void doEntry() { }
	public void doExit() { }

}
