using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Collects ray hits on animals for one photo and turns them into a score.
/// </summary>
public class ScoreObject
{
    //constant that stores the multiplier that corresponds to an animal's quality
    Dictionary<int, float> qualityIntToMultiplier = new Dictionary<int, float>()
    {
        {0, 0},
        {1, 0.3f},
        {2, 0.8f},
        {3, 1.2f},
        {4, 2f},
        //for when an animal is centered in the photo
        {5, 0.7f},
    };

    //constant that stores the mult. that corresponds to the number of the same species in a photo
    Dictionary<int, float> countToMultiplier = new Dictionary<int, float>()
    {
        {1, 0},
        {2, 0.5f},
        {3, 1f},
        {4, 1.5f},
    };

    //every time we hit a species in the Cast() method we add the ray's hit and the position of the
    //ray at which it has hit (called `relativePos` cause it's relative to the current width and height).
    public List<(Vector2, RaycastHit)> hits;
    //hashset of the GameObject's of the animals
    public HashSet<GameObject> hitAnimals;

    /// <summary>
    /// Passed to each AnimalScore created.
    /// </summary>
    private int precision;

    //all the animal-scores of the animals in the photo
    public List<AnimalScore> animalScores;

    //will equal to the sum of all the animal-score scores
    private float totalScore;

    //the highest quality of an animal
    private int highestQuality;

    //number of valid animals in the picture
    public int numberOfValidAnimalsInPic;

    //speciesID to its count (eg: how many yetis in a pic)
    public Dictionary<int, int> speciesToCount;

    //precision determines how many rays per side are invoked
    //it's squared when used, so (precision = 100) ==> 100^2 == 10000 rays
    public ScoreObject(int precision)
    {
        hits = new List<(Vector2, RaycastHit)>(0);
        hitAnimals = new HashSet<GameObject>(0);
        animalScores = new List<AnimalScore>(0);
        speciesToCount = new Dictionary<int, int>(0);
        this.precision = precision;
    }

    //called once per iteration of the raycasting
    public void addHit(Vector2 relativePos, RaycastHit hit)
    {
        //add raw data
        hits.Add((relativePos, hit));

        var animal = hit.collider.gameObject;

        //add aggregate score data
        if (hitAnimals.Contains(animal))
        {
            // A linear scan. Only one AnimalScore is ever created per object, so exactly one
            // receives the hit.
            foreach (var animalScore in animalScores)
            {
                if (animalScore.entity == animal)
                {
                    animalScore.AddHit(relativePos, hit);
                }
            }
        }
        else
        {
            hitAnimals.Add(animal);
            var score = new AnimalScore(animal, precision);
            score.AddHit(relativePos, hit);
            animalScores.Add(score);
        }
    }


    public void calcScore()
    {
        //first we calculate the animal scores (see that nested script)
        var valids = new List<AnimalScore>(0);
        // Distinct (speciesTag, baseScore) pairs among animals with quality above zero.
        var validated = new List<(int, int)>(0);
        foreach (var score in animalScores)
        {
            int currentQuality = score.calcStats().Item1;
            //quality == 0 means that the animal hasn't been found yet
            if (currentQuality > 0)
            {
                // Only ever raised and never reset, so calling calcScore again returns the same
                // value.
                highestQuality = Mathf.Max(highestQuality, currentQuality);
                valids.Add(score);
                if (!validated.Contains((score.entity.GetComponent<species>().speciesTag,
                    score.entity.GetComponent<species>().baseScore)))
                    validated.Add((score.entity.GetComponent<species>().speciesTag, score.entity.GetComponent<species>().baseScore));
            }
        }
        numberOfValidAnimalsInPic = valids.Count;

        //we figure out which animal of the same specie is the most quality and deal with him only
        var scoreValEntities = new List<AnimalScore>(0);
        // Rebuilt on every call, so repeated calcScore calls don't double count.
        speciesToCount = new Dictionary<int, int>(0);
        foreach (var val in validated)
        {
            int speciesTag = val.Item1;
            AnimalScore best = null;
            int currentSpeciesCount = 0;
            //second we figure out what animal of the same specie has the highest score
            //(either highest quality or biggest percentage hit)
            foreach (var valid in valids)
            {
                if (valid.entity.GetComponent<species>().speciesTag == speciesTag)
                {
                    // The representative of a species is the one with the largest percentageHit.
                    // On a tie, the first found is kept.
                    if (best == null || valid.percentageHit > best.percentageHit)
                    {
                        best = valid;
                    }
                }

                if (valid.entity.GetComponent<species>().speciesTag == speciesTag)
                {
                    currentSpeciesCount++;
                }
            }

            scoreValEntities.Add(best);
            speciesToCount.Add(speciesTag, currentSpeciesCount);
        }

        //finally, we do the arithmetic and add to the total score
        float tempTotalScore = 0;
        foreach (var best in scoreValEntities)
        {
            float instanceScore = 0;
            int speciesBaseScore = best.entity.GetComponent<species>().baseScore;
            
            // Example: baseScore 10, quality 3, centered, two of the species in the photo gives
            // 10*1.2 + 5 + 10*0.5 = 22.
            instanceScore = speciesBaseScore * qualityIntToMultiplier[best.quality];
            if (best.centered) instanceScore += 0.5f * speciesBaseScore;
        
            // Always at least 1, because best was one of the counted animals.
            int countInPhoto = speciesToCount[best.entity.GetComponent<species>().speciesTag];
            float incrFactor;
            // Counts above 4 cap at 1.5. A lone animal adds nothing.
            if (countInPhoto > 4) incrFactor = 1.5f;
            else incrFactor = countToMultiplier[countInPhoto];
            instanceScore += speciesBaseScore * incrFactor;
            
            tempTotalScore += instanceScore;
        }
        
        totalScore = tempTotalScore;
    }
    
    /// <summary>
    /// Both getters rerun calcScore before reading results.
    /// </summary>
    public (float, int) GetScoreAndQuality()
    {
        this.calcScore();
        return (totalScore, highestQuality);
    }

    public int GetNumberOfAnimalsInPic()
    {
        this.calcScore();
        return numberOfValidAnimalsInPic;
    }

    /// <summary>
    /// Mutates and returns the dictionary it is given. It reads speciesToCount from the last
    /// calcScore, so one of the getters must run first.
    /// </summary>
    public Dictionary<int, int> AddNewSpeciesToCount(Dictionary<int, int> previousCount)
    {
        foreach (var new_species in speciesToCount)
        {
            if (previousCount.ContainsKey(new_species.Key))
            {
                previousCount[new_species.Key] += new_species.Value;
            }
            else
            {
                previousCount.Add(new_species.Key, new_species.Value);
            }
        }

        return previousCount;
    }
}
