using UnityEngine;

public class SetAspect : MonoBehaviour
{
    public RenderTexture photoTexture;
    
    void Start()
    {
        // Matches the camera's aspect to the photo texture's width over height.
        gameObject.GetComponent<Camera>().aspect = (float) photoTexture.width / photoTexture.height;
    }
}
