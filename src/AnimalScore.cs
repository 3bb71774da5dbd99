/*
 * Scores how much of a sampled view one animal fills. Hits collected with AddHit are turned by
 * calcStats into a 0 to 5 quality and a centered flag, with precision squared taken as the total
 * number of samples.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalScore
{
    
    public GameObject entity;
    public int quality;
    public bool centered;
    public float percentageHit;

    private int precision;

    List<(Vector2 relativePos, RaycastHit hit)> hits = new List<(Vector2 relativePos, RaycastHit hit)>(0);

   

    public AnimalScore(GameObject animal, int precision)
    {
        entity = animal;
        this.precision = precision;
    }

    public void AddHit(Vector2 relativePos, RaycastHit hit)
    {
        hits.Add((relativePos, hit));
    }

    public (int quality, bool centered) calcStats()
    {
        // Mathf.Pow returns a float, so this is a fraction. Example: precision 20 gives 400
        // samples, and 60 hits give 0.15, which lands in the above 0.12 band for quality 4.
        percentageHit = hits.Count / Mathf.Pow(precision, 2);
        if (percentageHit > 0.45f)
        {
            quality = 5;
        }
        else if (percentageHit > 0.12f)
        {
            quality = 4;
        }
        else if (percentageHit > 0.08f)
        {
            quality = 3;
        }
        else if (percentageHit > 0.01f)
        {
            quality = 2;
        }
        else if (percentageHit > 0.0005f)
        {
            quality = 1;
        }
        else
        {
            quality = 0;
        }

        foreach (var area in hits)
        {
            // A hit counts as centered only when it lies strictly between 0.4 and 0.6 on both
            // axes. The first such hit ends the search.
            if (area.relativePos.x < 0.6 && area.relativePos.x > 0.4 && area.relativePos.y < 0.6 && area.relativePos.y > 0.4)
            {
                centered = true;
                return (quality, centered);
            }
        }

        return (quality, centered);
    }


}
