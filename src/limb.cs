/*
 * Holds a multiplier set in the inspector and has no logic of its own.
 */
using UnityEngine;

public class limb : MonoBehaviour
{
    public float multiplier;
}
