/*
 * Holds one integer tag on a scene object and nothing else.
 */
using UnityEngine;

public class Removable : MonoBehaviour
{
    public int removableTag;
}
