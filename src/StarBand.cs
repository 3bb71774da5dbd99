using System;
using UnityEngine;

//content of the class used for script configuration
[Serializable]
class StarBand
{
    /// <summary>
    /// Serializable so a script holding it can expose these fields in the inspector.
    /// </summary>
    [SerializeField] public float proportion;
    [SerializeField] public float fromXZ;
    [SerializeField] public float toXZ;
    [SerializeField] public float fromY;
    [SerializeField] public float toY;
}
