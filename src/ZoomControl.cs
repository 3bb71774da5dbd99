/*
 * While the camera overlay is shown and no photo is being taken, the scroll wheel changes a zoom
 * factor clamped between 1 and the upgrade's zoom amount. The field of view eases toward
 * initialFOV divided by the zoom, and the result is copied to the main, score and photo cameras.
 * When the overlay is hidden, the main camera snaps back, and the optional reset also restores the
 * other two cameras and the zoom value.
 */
using UnityEngine;
using UnityEngine.UI;



public class ZoomControl : MonoBehaviour
{
    public playerUpgrades playerUpgrades;
    public Camera scoreCam;
    public Camera photoCam;
    public Canvas cameraOverlay;
    public GeneralControls controls;
    public float scrollSensitivity;
    public float initialFOV;
    public Text zoomText;

    public float zoomSmoothingFactor = 10f;
    private float currentZoom = 1f;
    private float minZoom = 1f;
    private float maxZoom;
    private float camFOV;

    private bool resetZoomOnQuit;

    void Start()
    {
        camFOV = initialFOV;

    }

    void Update()
    {

        // The upper limit is read every frame, so a zoom upgrade takes effect at once.
        maxZoom = this.playerUpgrades.ZoomAmount;
        if(cameraOverlay.enabled && !controls.isTakingPhoto()) {
            currentZoom += Input.mouseScrollDelta.y * scrollSensitivity * Time.deltaTime;


            if (currentZoom > maxZoom)
            {
                currentZoom = maxZoom;
            }
            else if (currentZoom < minZoom)
            {
                currentZoom = minZoom;
            }
            zoomText.text = string.Format("{0:N1}", currentZoom);
            // Each frame closes a fraction zoomSmoothingFactor·deltaTime of the gap. Example: with
            // initialFOV 60 and zoom 2 the target is 30; at 60 fps with a factor of 10, a camFOV
            // of 60 becomes 55.
            camFOV = camFOV + zoomSmoothingFactor * Time.deltaTime * ((initialFOV/currentZoom) - camFOV);
            Camera.main.fieldOfView = camFOV;
            scoreCam.fieldOfView = camFOV;
            photoCam.fieldOfView = camFOV;
        }
        else if (!cameraOverlay.enabled && Camera.main.fieldOfView != initialFOV) 
        {
            Camera.main.fieldOfView = initialFOV;
        }
        if (!cameraOverlay.enabled && resetZoomOnQuit)
        {
            camFOV = initialFOV;
            Camera.main.fieldOfView = camFOV;
            scoreCam.fieldOfView = camFOV;
            photoCam.fieldOfView = camFOV;
            currentZoom = minZoom;
            zoomText.text = string.Format("{0:N1}", currentZoom);
        }
    }

    public float readZoom()
    {
        return currentZoom;
    }
    public void setZoomSens(float sens)
    {
        scrollSensitivity = sens;
    }
    public void setResetZoomOnQuit(bool reset)
    {
        resetZoomOnQuit = reset;
    }
}
