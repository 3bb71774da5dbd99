/*
 * Drives the four pickaxe unlock prompts. Start gives each ShowExplanation its RequirementObject,
 * then loads which areas are bought and which teleports are enabled, from WebPlayerData when
 * online or from the Director otherwise. It calls loadDestroy on every prompt whose area is
 * already bought. Update keeps the explanation panels beside the mouse. getAreaUnlocks folds this
 * session's purchases into the bought list, and activateTP marks a teleport as enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaRequirements : MonoBehaviour
{
    public GameObject explanationGreenPickaxe;
    public GameObject explanationYellowPickaxe;
    public GameObject explanationPurplePickaxe;
    public GameObject explanationBluePickaxe;

    public ShowExplanation greenPickaxeScript;
    public ShowExplanation yellowPickaxeScript;
    public ShowExplanation purplePickaxeScript;
    public ShowExplanation bluePickaxeScript;

    public RequirementObject greenPickaxeRequirement;
    public RequirementObject yellowPickaxeRequirement;
    public RequirementObject purplePickaxeRequirement;
    public RequirementObject bluePickaxeRequirement;

    /// <summary>
    /// Start fills both lists in green, yellow, purple, blue order, the same order as bought and
    /// tped, so index i refers to one area in all four lists.
    /// </summary>
    List<GameObject> explanations = new List<GameObject>(0);
    List<ShowExplanation> explanationManagers = new List<ShowExplanation>(0);

    /// <summary>
    /// These defaults mean nothing is bought or enabled; Start replaces both lists.
    /// </summary>
    List<int> bought = new List<int> { 0, 0, 0, 0 };
    List<int> tped = new List<int> { 0, 0, 0, 0 };
    

    void Start()
    {
        explanations.Add(explanationGreenPickaxe);
        explanations.Add(explanationYellowPickaxe);
        explanations.Add(explanationPurplePickaxe);
        explanations.Add(explanationBluePickaxe);

        greenPickaxeRequirement = new RequirementObject(200, 0, 8, 0, 3, 0, 0, 0, 0, 0, 0, 0, 0);
        yellowPickaxeRequirement = new RequirementObject(1000, 0, 0, 6, 5, 0, 2, 0, 0, 0, 0, 0, 0);
        purplePickaxeRequirement = new RequirementObject(2500, 0, 0, 0, 0, 0, 5, 1, 0, 0, 0, 0, 5);
        bluePickaxeRequirement = new RequirementObject(5000, 0, 0, 0, 0, 10, 0, 0, 10, 10, 0,0,0);


        greenPickaxeScript.SetRequirement(greenPickaxeRequirement);
        yellowPickaxeScript.SetRequirement(yellowPickaxeRequirement);
        purplePickaxeScript.SetRequirement(purplePickaxeRequirement);
        bluePickaxeScript.SetRequirement(bluePickaxeRequirement);

        explanationManagers.Add(greenPickaxeScript);
        explanationManagers.Add(yellowPickaxeScript);
        explanationManagers.Add(purplePickaxeScript);
        explanationManagers.Add(bluePickaxeScript);

        if (WebPlayerData.online)
        {
            // Index 0 is read from the Jungle keys and checked against the green script, then
            // beach with yellow, mythical with purple and Mountain with blue.
            bought = new List<int> { WebPlayerData.intData["JungleUnlock"], WebPlayerData.intData["beachUnlock"], WebPlayerData.intData["mythicalUnlock"], WebPlayerData.intData["MountainUnlock"] };
            tped = new List<int> { WebPlayerData.intData["JungleTPEnabled"], WebPlayerData.intData["BeachTPEnabled"], WebPlayerData.intData["MythicalTPEnabled"], WebPlayerData.intData["MountainTPEnabled"] };

            if(bought[0] == 1)
            {
                greenPickaxeScript.loadDestroy();
            }
            if (bought[1] == 1)
            {
                yellowPickaxeScript.loadDestroy();
            }
            if (bought[2] == 1)
            {
                purplePickaxeScript.loadDestroy();
            }
            if (bought[3] == 1)
            {
                bluePickaxeScript.loadDestroy();
            }

            
        }
        else
        {
            Director director = GameObject.FindObjectOfType<Director>();
            // Indices 0 to 3 are read below, so each list returned here must hold at least four
            // entries.
            bought = director.getOfflineAreas();
            tped = director.getOfflineTPs();

            if (bought[0] == 1)
            {
                greenPickaxeScript.loadDestroy();
            }
            if (bought[1] == 1)
            {
                yellowPickaxeScript.loadDestroy();
            }
            if (bought[2] == 1)
            {
                purplePickaxeScript.loadDestroy();
            }
            if (bought[3] == 1)
            {
                bluePickaxeScript.loadDestroy();
            }
        }
    }

    private void Update()
    {
       foreach(var explanation in explanations)
        {
            // Shifts each panel by half its sizeDelta plus 5 pixels on both axes. A 200 by 80
            // panel moves by (105, 45), so with a centered pivot its corner sits 5 pixels off the
            // cursor.
            explanation.transform.position = Input.mousePosition + new Vector3(explanation.GetComponent<RectTransform>().sizeDelta.x / 2 + 5, explanation.GetComponent<RectTransform>().sizeDelta.y / 2 + 5);
        }
    }

    public List<int> getAreaUnlocks()
    {
        
        for(int i = 0; i < explanationManagers.Count; i++)
        {
            // This only raises entries to 1; an entry loaded as 1 stays 1 whatever the script
            // reports.
            if (explanationManagers[i].bought)
            {
                print(bought);
                bought[i] = 1;
            }
        }
        return bought;
    }

    public List<int> getTPEnables()
    {
        return tped;
    }

    public void activateTP(int index)
    {
        // The index follows the same 0 to 3 area order; a value outside that range makes the List
        // throw ArgumentOutOfRangeException.
        tped[index] = 1;

    }
}
