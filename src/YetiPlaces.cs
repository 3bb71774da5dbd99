/*
 * Marks a scene object as a yeti destination; placeTag 0, 1, 2 and 3 select sleep, drink, walk and
 * farm.
 */
using UnityEngine;


public class YetiPlaces : MonoBehaviour
{
    public int placeTag;
}
