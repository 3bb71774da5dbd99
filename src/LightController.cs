/*
 * Toggles a lamp: switches its child Light on or off and swaps the renderer's second material
 * between the emission and off materials. Nothing happens if no child Light was found.
 */
using UnityEngine;


public class LightController : MonoBehaviour
{
    private Light light;
    private Renderer emissionRenderer;
    [SerializeField]
    private Material emission, off;

    //Finds the lamp light and emission renderer
    void Start()
    {
        light = GetComponentInChildren<Light>();
        emissionRenderer = GetComponent<Renderer>();

    }

    //Toggles the emission material and the light
    public void changeState(){
        if(light != null){
            if(light.enabled == false){
                light.enabled = true;
                // materials returns a copy of the array, so the slot is changed on the copy and
                // assigned back to take effect.
                Material [] mats = emissionRenderer.materials;
                mats[1] = emission;
                emissionRenderer.materials = mats;
            } else {
                light.enabled = false;
                emissionRenderer.materials[1] = off;
                Material [] mats = emissionRenderer.materials;
                mats[1] = off;
                emissionRenderer.materials = mats;
            }
        }
    }
}
