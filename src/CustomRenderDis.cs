using UnityEngine;

public class CustomRenderDis : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Set every frame, so any other change to the detail distance is overwritten by the next
        // frame.
        Terrain.activeTerrain.detailObjectDistance = 500;
    }
}
