/*
 * Carries a compass icon and image, and reports the object's world x and z as a Vector2.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompassMarker : MonoBehaviour
{
    public Sprite icon;
    public Vector2 position{
        get{
            return new Vector2(this.transform.position.x, this.transform.position.z);
        }
    }
    public Image image;
}
