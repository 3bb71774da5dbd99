/*
 * Mouse look: horizontal motion turns this object, and vertical motion pitches the main, photo and
 * score cameras together, clamped to straight up and straight down. Each frame the photo and score
 * cameras are moved to the main camera's position. Enabling locks the cursor; disabling confines
 * it.
 */
using UnityEngine;

public class Look : MonoBehaviour
{
    public float mouseSensitivity;
    public Camera mainCam, photoCam, scoreCam;
    private float xRotation;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation is skipped on frames longer than 0.1 seconds, so a hitch doesn't become a large
        // jump.
        if (Time.deltaTime < 0.1f)
        {
            float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
            float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;
            xRotation -= mouseY;
            // Clamping to ±90 degrees stops the view from flipping past vertical.
            xRotation = Mathf.Clamp(xRotation, -90, 90);
            mainCam.transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
            photoCam.transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
            scoreCam.transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
            transform.Rotate(Vector3.up * mouseX);
        }
        photoCam.transform.position = mainCam.transform.position;
        scoreCam.transform.position = mainCam.transform.position;
    }

    void OnEnable(){
        Cursor.lockState = CursorLockMode.Locked;
    }

    void OnDisable(){
        Cursor.lockState = CursorLockMode.Confined;
    }
    
    public void setSensitivity(float sens){
        mouseSensitivity = sens;
    }
}
