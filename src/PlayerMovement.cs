/*
 * Moves the player each frame with a CharacterController, driven by the keyboard axes and handling
 * crouch, sprint, jump and gravity. Horizontal input is scaled first by the crouch or
 * raised-camera slowdown, then by sprint, then by the upgrade speed read from playerUpgrades every
 * frame. It is moved separately from the vertical velocity that gravity builds up. putCamUp and
 * putCamDown switch the raised-camera state and hide or show the HUD.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    //offset of camera on Y axis when crouching
    public float crouchOffset = 0.4f;
    /// <summary>
    /// Counts as sprinting only while moving forward.
    /// </summary>
    public bool IsSprinting { get { return isSprinting && z > 0; } }
    public bool IsCrouching { get { return isCrouching; } }
    public bool IsGrounded { get { return isGrounded; } }
    public Vector3 HorizontalVelocity { get { return horizontalVelocity; } }
    public float gravity = -9.81f;
    public float jumpHeight = 1f;
    public CharacterController controller;
    private float slowFactor = 1;
    public float sprintMultiplier = 2;
    public float slowMultiplier = 0.3f;

    public float groundDistance = 0.3f;
    public LayerMask groundMask;

    public Camera mainCam;

    public Canvas HUD;

    public playerUpgrades playerUpgrades;
    public float speed;

    Vector3 velocity;
    Vector3 horizontalVelocity;
    bool isGrounded;
    bool isSprinting;
    bool isCrouching;
    bool camUp;
    float x;
    float z;

    // Start is called before the first frame update
    void Start()
    {
        if (HUD == null)
        {
            Debug.Log("WARNING: No HUD set.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        x = Input.GetAxis("Horizontal");
        z = Input.GetAxis("Vertical");
        // The ground probe is a sphere centred one unit below the player's pivot.
        isGrounded = Physics.CheckSphere(transform.position - new Vector3(0, 1, 0), groundDistance, groundMask);
        
        isSprinting = Input.GetKey(KeyCode.LeftShift);
        isCrouching = Input.GetKey(KeyCode.LeftControl);
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            // Lowered on key down and raised on key up. The two must stay paired, or the camera
            // drifts by crouchOffset whenever one of them is missed.
            mainCam.transform.position -= new Vector3(0, crouchOffset, 0);
        }
        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            mainCam.transform.position += new Vector3(0, crouchOffset, 0);
        }
        
        if (isCrouching || camUp)
        {
            isSprinting = false;
            z *= slowMultiplier;
            x *= slowMultiplier;
        }
        
        if (isGrounded && velocity.y < 0)
        {
            // A small downward pull keeps the controller pressed to the ground instead of
            // resetting to zero.
            velocity.y = -2.0f; 
        }

        if (Input.GetButton("Jump") && isGrounded && slowFactor == 1 && !isCrouching)
        {
            // v = sqrt(2·h·|g|): with jumpHeight 1 and gravity -9.81 this gives about 4.43 units
            // per second.
            velocity.y = Mathf.Sqrt(jumpHeight * -2.0f * gravity);
        }

        if (isSprinting && slowFactor == 1 && z > 0)
        {
            // The crouch check above has already cleared isSprinting, so crouching never sprints.
            z *= sprintMultiplier;
        }
        speed = playerUpgrades.Speed;
        Vector3 addedVelocity = transform.right * x + transform.forward * z;

        horizontalVelocity = addedVelocity * speed * slowFactor;
        
        controller.Move(horizontalVelocity * Time.deltaTime);
        
        // Gravity adds to the stored vertical velocity, so falling speed grows by about 9.81 each
        // second until the player lands.
        velocity.y += gravity * Time.deltaTime;
        
        controller.Move(velocity * Time.deltaTime);
    }
	
	public void putCamUp(){
		camUp = true;
		HUD.enabled = false;
	}
	
	public void putCamDown()
	{
		camUp = false;
		HUD.enabled = true;
	}
}
