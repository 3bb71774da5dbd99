/*
 * Drives a hover panel and a buy button for one purchasable area. SetRequirement stores a
 * requirement and fills the cost text, the list of animals to photograph and the counts the player
 * has photographed so far. It must have been called once before the pointer events run, because
 * OnPointerEnter reapplies the stored requirement. Buy checks the album's money and the photo
 * counts from Statistics, then deactivates the barrier children, charges the cost and marks the
 * button bought. loadDestroy applies the same bought state from saved progress without checking or
 * charging.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class ShowExplanation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject explanation;
    public GameObject player;
    public TextMeshProUGUI costText;
    public TextMeshProUGUI generalText;
    public TextMeshProUGUI reqProgress;
    public PhotoTakerNew photoTaker;
    public Button buyButton;
    private RequirementObject requirement;
    private PhotoAlbum photoAlbum;
    private Statistics statistics;
    public bool bought = false;
    public GameObject barriers;
    /// <summary>
    /// Species tag to display name; any tag a requirement asks for with a positive count needs an
    /// entry here, or the lookup in SetRequirement throws KeyNotFoundException.
    /// </summary>
    Dictionary<int, string> tagToAnimalName;

    /// <summary>
    /// Fills the table with twelve tags, 0 through 11, at construction so it is ready before Start
    /// runs.
    /// </summary>
    public ShowExplanation() {
        tagToAnimalName = new Dictionary<int, string>();
        tagToAnimalName.Add(0, "Yeti");
        tagToAnimalName.Add(1, "Fox");
        tagToAnimalName.Add(2, "Deer");
        tagToAnimalName.Add(3, "Dove");
        tagToAnimalName.Add(4, "Spider");
        tagToAnimalName.Add(5, "Giraffe");
        tagToAnimalName.Add(6, "Tiger");
        tagToAnimalName.Add(7, "Horse");
        tagToAnimalName.Add(8, "Snake");
        tagToAnimalName.Add(9, "Polar Bear");
        tagToAnimalName.Add(10, "Penguin");
        tagToAnimalName.Add(11, "Cat");
    }

    void Start()
    {
        explanation.SetActive(false);
        statistics = player.GetComponent<Statistics>();
        photoAlbum = photoTaker.GetCamAlbum();
        // Offline, the money comes from the album the Director loaded rather than the one from the
        // photo camera.
        if (!WebPlayerData.online)
        {
            Director director = FindObjectOfType<Director>();
            photoAlbum = director.loadAlbum;
        }
    }

    void Update()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Rebuilding on every enter keeps the taken counts in step with the latest statistics.
        SetRequirement(requirement);
        if (!explanation.activeSelf) {
            explanation.SetActive(true);
        }
        
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (explanation.activeSelf) {
            explanation.SetActive(false);
        }
        
    }

    /// <summary>
    /// Builds two columns whose lines stay aligned: generalText gets one line per required species
    /// and reqProgress gets the matching taken count. Entries with a count of zero or less are
    /// skipped in both. Example: a requirement of {1:3, 2:0} with statistics of {1:5} gives "3x
    /// Fox" and "(5 taken)".
    /// </summary>
    public void SetRequirement(RequirementObject requirement) {
        this.requirement = requirement;
        
        costText.text = requirement.cost.ToString();

        generalText.text = "Cost:\n\nTake pictures of:\n";
        reqProgress.text = "";
        Dictionary<int, int> animalTagToCount = statistics.GetSpeciesToCount();
        foreach (var pair in requirement.animalTagToCount) {
            if (pair.Value > 0) {
                generalText.text = generalText.text + pair.Value + "x " + tagToAnimalName[pair.Key] + "\n";
                // Missing statistics, or a species never photographed, shows "(0 taken)".
                if (animalTagToCount != null && animalTagToCount.ContainsKey(pair.Key)) {
                    reqProgress.text = reqProgress.text + "(" + animalTagToCount[pair.Key] + " taken) \n";
                }
                else {
                    reqProgress.text = reqProgress.text + "(0 taken)\n";
                }
            }
                
        }
    }

    /// <summary>
    /// Money is checked first, so a cost of 100 against 80 money returns false before statistics
    /// are read. A required species missing from the statistics counts as not met.
    /// </summary>
    public bool BuyAble() { // Determines if the money and photo requirements are met
        Debug.Log("ENTER");
        if (photoAlbum.Money < requirement.cost) {
            return false;
        }
        Debug.Log("ENOUGH MONEY");
        Dictionary<int, int> animalTagToCount = statistics.GetSpeciesToCount();

        foreach (var pair in requirement.animalTagToCount) {
            if (pair.Value > 0) {
                if(!animalTagToCount.ContainsKey(pair.Key)) {
                    return false;
                }
                if (animalTagToCount[pair.Key] < pair.Value) {
                    return false;
                }
            }
        }
        return true;
    }

    public void Buy() { // If buy button is pressed, remove barriers
        // The bought flag stops a second press from charging again.
        if (BuyAble() && !bought) {
            // Only the direct children of barriers are deactivated; the barriers object itself
            // stays active.
            foreach(Transform barrier in barriers.transform) {
                barrier.gameObject.SetActive(false);
            }
            bought = true;
            photoAlbum.Money -= requirement.cost;
            buyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
            // Disabling the Button component stops it from reacting to clicks.
            buyButton.enabled = false;
        }
    }

    public void loadDestroy()
    {
        foreach (Transform barrier in barriers.transform)
        {
            barrier.gameObject.SetActive(false);
        }
        bought = true;
        buyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        buyButton.enabled = false;
    }
}
