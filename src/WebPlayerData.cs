/*
 * Holds the player data shared across scenes in static fields. Fill parses a server response of
 * key:value pairs separated by semicolons into playerLoc and intData and sets online.
 * Web.ServerSave reads the same fields back to post them. UploadGather clears the online flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


public static class WebPlayerData
{
    /// <summary>
    /// Set to true by Fill and to false by UploadGather; ShowExplanation reads it to choose its
    /// album.
    /// </summary>
    public static bool online = false;
    
    public static Vector3 playerLoc;
    private static string[] splitResult;
    
    /// <summary>
    /// Starts every key at zero, so every key that ServerSave reads exists before any login.
    /// </summary>
    public static Dictionary<string, int> intData = new Dictionary<string, int>()
    {
        {"userId", 0},
        {"totMoneyEarned", 0},
        {"totPhotosTaken", 0},
        {"totPhotosSold", 0},
        {"totPhotosDeleted", 0},
        {"highestScorePhoto", 0},
        {"maxAnimalsInPhoto", 0},
        {"timesLaptopOpened", 0},
        {"timesInventoryOpened", 0},
        {"money", 0},
        {"inventoryUpgrade", 0},
        
        {"zoomUpgrade", 0},
        {"flashUpgrade", 0},
        {"shutterUpgrade", 0},
        {"speedUpgrade", 0},
        {"clockUpgrade", 0},

        {"mythicalUnlock", 0},
        {"beachUnlock", 0},
        {"JungleUnlock", 0},
        {"MountainUnlock", 0},

        {"JungleTPEnabled", 0},
        {"BeachTPEnabled", 0},
        {"MythicalTPEnabled", 0},
        {"MountainTPEnabled", 0},

        {"animalCount0", 0},
        {"animalCount1", 0},
        {"animalCount2", 0},
        {"animalCount3", 0},
        {"animalCount4", 0},
        {"animalCount5", 0},
        {"animalCount6", 0},
        {"animalCount7", 0},
        {"animalCount8", 0},
        {"animalCount9", 0},
        {"animalCount10", 0},
        {"animalCount11", 0},
        
    };


    public static void Fill(string resultString)
    {
        online = true;
        
        // Example: "success;posX:1.5;money:20" skips "success", sets playerLoc.x to 1.5 and sets
        // money to 20.
        splitResult = resultString.Split(";");

        foreach (string element in splitResult)
        {
            if(element == "success"){ continue; }
            // Each element apart from "success" is expected in key:value form; an element with no
            // colon has no second part, and the indexing throws.
            string[] keyValue = element.Split(":");

            string key = keyValue[0];
            string value = keyValue[1];

            
            switch(key)
            {
                case "posX":
                    playerLoc.x = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case "posY":
                    playerLoc.y = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case "posZ":
                    playerLoc.z = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                // Timestamps and credentials are read past without being stored.
                case "createdAt":
                    break;
                case "updatedAt":
                    break;
                case "username":
                    break;
                case "password":
                    break;
                default:
                    // Any other key is stored as an int, and a key that isn't present yet is
                    // added; a value that isn't an integer throws FormatException.
                    intData[key] = Int32.Parse(value);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the flag changes; intData and playerLoc keep their values.
    /// </summary>
    public static void UploadGather() {
        online = false;
        Debug.Log("Gathering data complete!");
    }
}
