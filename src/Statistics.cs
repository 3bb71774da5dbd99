/*
 * Keeps lifetime gameplay totals and records across frames. Start seeds them either from
 * WebPlayerData when online or from the Director's offline save. Each Update then drains the
 * per-frame counters that the photo album, laptop and inventory controls accumulate, and resets
 * those sources so nothing is counted twice. p_SaveStatistics and p_LoadStatistics copy the values
 * to and from an S_Statistics object, and the getters hand them out as strings for display. Start
 * must run before Update, because photoAlbum and speciesToCount are only assigned there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Statistics: MonoBehaviour
{
	public PhotoTakerNew photoTaker;
	public LaptopInteraction laptopInteract;
	public GeneralControls generalControls;
	/// <summary>
	/// The tot* and times* fields only grow by the deltas drained in Update, while
	/// highestScorePhoto and maxAnimalsInPhoto hold maxima.
	/// </summary>
	private int totMoneyEarned;
	private int totPhotosTaken;
	private int totPhotosSold;
	private int totPhotosDeleted;
	private int highestScorePhoto;
	private int maxAnimalsInPhoto;
	private int timesLaptopOpened;
	private int timesInventoryOpened;
	/// <summary>
	/// Maps a species tag to its count; Start seeds keys 0 to 11 before any load replaces the
	/// dictionary.
	/// </summary>
	private Dictionary<int, int> speciesToCount;
	private PhotoAlbum photoAlbum;
	void Start() 
	{
		// init statistics
		totMoneyEarned = 0;
		totPhotosTaken = 0;
		totPhotosSold = 0;
		totPhotosDeleted = 0;
		highestScorePhoto = 0;
		maxAnimalsInPhoto = 0;
		timesLaptopOpened = 0;
		timesInventoryOpened = 0;
		speciesToCount = new Dictionary<int, int>();

		
		// This is the album used online; the offline path below replaces it with the Director's
		// loaded album.
		photoAlbum = photoTaker.GetCamAlbum();
		// for web
		if (WebPlayerData.online) {
			totMoneyEarned = WebPlayerData.intData["totMoneyEarned"];
			totPhotosTaken = WebPlayerData.intData["totPhotosTaken"];
			totPhotosSold = WebPlayerData.intData["totPhotosSold"];
			totPhotosDeleted = WebPlayerData.intData["totPhotosDeleted"];
			highestScorePhoto = WebPlayerData.intData["highestScorePhoto"];
			maxAnimalsInPhoto = WebPlayerData.intData["maxAnimalsInPhoto"];
			timesLaptopOpened = WebPlayerData.intData["timesLaptopOpened"];
			timesInventoryOpened = WebPlayerData.intData["timesInventoryOpened"];
			// Online play reads one count per species tag, from the keys animalCount0 through
			// animalCount11.
			for (int i = 0; i < 12; i++) {
				speciesToCount.Add(i, WebPlayerData.intData["animalCount"+i.ToString()]);
			}
			// Returning here skips the Director lookup, so online play never reads the offline
			// save.
			return;
		}
		//for offline load: every species tag starts at 0, as online
		for (int i = 0; i < 12; i++) {
			speciesToCount.Add(i, 0);
		}
		Director d = FindObjectOfType<Director>();
		// A null save keeps the zero defaults above; otherwise the loaded values and dictionary
		// replace them.
		p_LoadStatistics(d.getOfflineStats());
		// This runs after loading because p_LoadStatistics sets photoAlbum to the camera album;
		// this assignment wins.
		photoAlbum = d.loadAlbum;
	}

    void Update()
    {
		// update the statistics
		totMoneyEarned += photoAlbum.newMoneyEarned;
		// Each source counter is zeroed right after it is added, so an event counts once; without
		// the reset, every frame would add it again.
		photoAlbum.newMoneyEarned = 0;
		totPhotosTaken += photoAlbum.newPhotosTaken;
		photoAlbum.newPhotosTaken = 0;
		totPhotosSold += photoAlbum.newPhotosSold;
		photoAlbum.newPhotosSold = 0;
		totPhotosDeleted += photoAlbum.newPhotosDeleted;
		photoAlbum.newPhotosDeleted = 0;
		// These are maxima, not sums: for example, a stored 40 and an album best of 35 keeps 40.
		highestScorePhoto = Math.Max(highestScorePhoto, photoAlbum.highestScore);
		maxAnimalsInPhoto = Math.Max(maxAnimalsInPhoto, photoTaker.GetMostAnimalsInPic());
		timesLaptopOpened += laptopInteract.GetNewLaptopOpens();
		laptopInteract.ResetNewLaptopOpens();
		timesInventoryOpened += generalControls.GetNewInventoryOpens();
		generalControls.ResetNewInventoryOpens();
		// The photo taker gets the current dictionary and returns the one to keep from now on.
		speciesToCount = photoTaker.AddNewSpeciesToCount(speciesToCount);

		// The Period key dumps every statistic to the console.
		if (Input.GetKeyDown(KeyCode.Period)) {
			printAll();
		}
    }

	/// <summary>
	/// Copies every total into the caller's save object, and hands the species dictionary to
	/// setSpeciesToCount.
	/// </summary>
	public void p_SaveStatistics(S_Statistics statisticsToSave) {
		statisticsToSave.totMoneyEarned = totMoneyEarned;
		statisticsToSave.totPhotosTaken = totPhotosTaken;
		statisticsToSave.totPhotosSold = totPhotosSold;
		statisticsToSave.totPhotosDeleted = totPhotosDeleted;
		statisticsToSave.highestScorePhoto = highestScorePhoto;
		statisticsToSave.maxAnimalsInPhoto = maxAnimalsInPhoto;
		statisticsToSave.timesLaptopOpened = timesLaptopOpened;
		statisticsToSave.timesInventoryOpened = timesInventoryOpened;
		statisticsToSave.setSpeciesToCount(speciesToCount);
	}

	public void p_LoadStatistics(S_Statistics load) {
		// A null save leaves the current values unchanged and only logs a message.
		if (load != null) {
			totMoneyEarned = load.totMoneyEarned;
			totPhotosTaken = load.totPhotosTaken;
			totPhotosSold = load.totPhotosSold;
			totPhotosDeleted = load.totPhotosDeleted;
			highestScorePhoto = load.highestScorePhoto;
			maxAnimalsInPhoto = load.maxAnimalsInPhoto;
			timesLaptopOpened = load.timesLaptopOpened;
			timesInventoryOpened = load.timesInventoryOpened;
			// This replaces the seeded dictionary, so its keys are whatever the save holds.
			speciesToCount = load.getSpeciesToCount();

			photoAlbum = photoTaker.GetCamAlbum();
		}
		else {
			Debug.Log("DIRECTOR: No statistics available for loading.");
		}
	}

	public void printAll() {
		Debug.Log("Money earned:");
		Debug.Log(totMoneyEarned.ToString());
		Debug.Log("Photos taken:");
		Debug.Log(totPhotosTaken.ToString());
		Debug.Log("Photos sold:");
		Debug.Log(totPhotosSold.ToString());
		Debug.Log("Photos deleted:");
		Debug.Log(totPhotosDeleted.ToString());
		Debug.Log("Highest score:");
		Debug.Log(highestScorePhoto.ToString());
		Debug.Log("Most animals in a photo:");
		Debug.Log(maxAnimalsInPhoto.ToString());
		Debug.Log("Number of times laptop opened:");
		Debug.Log(timesLaptopOpened.ToString());
		Debug.Log("Number of times inventory opened:");
		Debug.Log(timesInventoryOpened.ToString());
		Debug.Log("Species tag to count:");
		foreach (KeyValuePair<int, int> pair in speciesToCount) {
			Debug.Log(pair.Key.ToString() + ", " + pair.Value.ToString());
		}
	}


	// getters
	public string GetTotalEarned() {
		return totMoneyEarned.ToString();
	}
	public string GetPhotosTaken() {
		return totPhotosTaken.ToString();
	}
	public string GetPhotosSold() {
		return totPhotosSold.ToString();
	}
	public string GetPhotosDeleted() {
		return totPhotosDeleted.ToString();
	}
	public string GetHighestScorePhoto() {
		return highestScorePhoto.ToString();
	}
	public string GetMaxAnimalsInPhoto() {
		return maxAnimalsInPhoto.ToString();
	}
	public string GetTimesLaptopOpened() {
		return timesLaptopOpened.ToString();
	}
	public string GetTimesInventoryOpened() {
		return timesInventoryOpened.ToString();
	}
	/// <summary>
	/// Unlike the string getters, this returns the live dictionary, so changes made by the caller
	/// affect these statistics.
	/// </summary>
	public Dictionary<int, int> GetSpeciesToCount() {
		return speciesToCount;
	}
}
