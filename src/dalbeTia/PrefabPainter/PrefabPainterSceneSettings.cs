using UnityEngine;

namespace dalbeTia.PrefabPainter
{
    /// <summary>
    /// Scene based settings holder (parent for painted prefabs)
    /// </summary>
    public class PrefabPainterSceneSettings : MonoBehaviour
    {
        /// <summary>
        /// Painted prefabs are placed under this object in the scene.
        /// </summary>
        public GameObject parentForPrefabs;
    }
}
