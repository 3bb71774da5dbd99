using UnityEngine;

/// <summary>
/// Marker component that holds only the species tag.
/// </summary>
public class SleepingPlace : MonoBehaviour
{
    //the speciesTag of the animal that sleeps here
    public int speciesTag;
}
