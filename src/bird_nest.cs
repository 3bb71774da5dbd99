using UnityEngine;

/// <summary>
/// Empty marker component. Bird_AI finds nests by checking for it on overlapping colliders.
/// </summary>
public class bird_nest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
