/*
 * Makes the object fly like a free camera. Mouse motion turns it, and the vertical and horizontal
 * input axes move it along its own facing. All of this is scaled by frame time.
 */
using UnityEngine;

namespace Digger
{
    public class FlyCamera : MonoBehaviour
    {
        public float lookSpeed = 50;
        public float moveSpeed = 15;

        float rotationX;
        float rotationY;

        // Use this for initialization
        void Start()
        {
            // Yaw starts from the current heading, but pitch starts at zero, so any starting tilt
            // or roll is lost on the first frame.
            rotationX = transform.localRotation.eulerAngles.y;
        }

        // Update is called once per frame
        void Update()
        {
            rotationX += Input.GetAxis("Mouse X") * lookSpeed * Time.deltaTime;
            rotationY += Input.GetAxis("Mouse Y") * lookSpeed * Time.deltaTime;
            // Keeps pitch between looking straight up and straight down, so the view cannot flip
            // over.
            rotationY = Mathf.Clamp(rotationY, -90, 90);

            transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
            transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

            transform.position += transform.forward * moveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * moveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
    }
}
