/*
 * Holds a cost together with a count for each animal, keyed by fixed integer species tags 0 to 11.
 * All twelve tags are always present, and zero means none of that animal.
 */
using System.Collections.Generic;

public class RequirementObject
{
    public int cost;
    public Dictionary<int, int> animalTagToCount;

    public RequirementObject(int cost, int yetisCount = 0, int foxesCount = 0, int deerCount = 0, int doveCount = 0,
        int spiderCount = 0, int giraffeCount = 0, int tigerCount = 0, int horseCount = 0, int snakeCount = 0,
        int polarBearCount = 0, int penguinCount = 0, int catCount = 0)
    {
        this.cost = cost;
        // Add throws on a repeated key, so each tag appears exactly once. The order of the Add
        // calls fixes which tag stands for which animal.
        animalTagToCount = new Dictionary<int, int>(0);
        animalTagToCount.Add(0, yetisCount);
        animalTagToCount.Add(1, foxesCount);
        animalTagToCount.Add(2, deerCount);
        animalTagToCount.Add(3, doveCount);
        animalTagToCount.Add(4, spiderCount);
        animalTagToCount.Add(5, giraffeCount);
        animalTagToCount.Add(6, tigerCount);
        animalTagToCount.Add(7, horseCount);
        animalTagToCount.Add(8, snakeCount);
        animalTagToCount.Add(9, polarBearCount);
        animalTagToCount.Add(10, penguinCount);
        animalTagToCount.Add(11, catCount);
    }

    public int GetCost()
    {
        return cost;
    }

    public Dictionary<int, int> GetAnimalTagToCount()
    {
        return animalTagToCount;
    }
}
