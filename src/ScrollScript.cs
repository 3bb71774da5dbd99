using UnityEngine;

/// <summary>
/// Empty component that adds no behaviour when attached.
/// </summary>
public class ScrollScript : MonoBehaviour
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
