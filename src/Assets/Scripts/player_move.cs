/*
 * Drives a Rigidbody first-person player each frame. WASD sets horizontal velocity, the mouse yaws
 * the body and pitches the child camera, and the right mouse button toggles a spotlight by
 * changing its intensity and range.
 */
using UnityEngine;

public class player_move : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 5f;


    [Header("Mouse Look Settings")]
    public float mouseSensitivity = 100f;
    public float upDownLimit = 80f;

    [Header("Lighting Settings")]
    public Light spotlight;

    public float lightIntensity = 10f;
    public float lightRadius = 10f;

    /// <summary>
    /// Tracks the toggle state; the light's own values are never read back.
    /// </summary>
    bool isIlluminating = false;

    Rigidbody rb;
    private float rotationY = 0f;
    private float rotationX = 0f;
    private Camera playerCamera;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // The first camera found among the children gets the pitch.
        playerCamera = GetComponentInChildren<Camera>();

        // Lock the cursor in the middle of the screen.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // The light starts dark; its range keeps its Inspector value until the first toggle.
        spotlight.intensity = 0;
    }

    // Update is called once per frame
    void Update()
    {
        HandleMovement();
        HandleMouseLook();
        HandleTapEffect();
    }

    void HandleMovement()
    {
        // WASD movement
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        Vector3 movement = transform.forward * moveVertical + transform.right * moveHorizontal;

        // Keeping the current vertical velocity lets gravity and falling work, while input
        // replaces the horizontal speed each frame.
        rb.linearVelocity = new Vector3(movement.x * moveSpeed, rb.linearVelocity.y, movement.z * moveSpeed);
    }

    void HandleMouseLook()
    {
        // Mouse movement
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        // These are scaled by deltaTime, so with sensitivity 100 at 60 fps one unit of mouse axis
        // turns about 1.7 degrees.
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Yaw is accumulated and written as an absolute rotation, so any other rotation of the
        // body is overwritten each frame.
        rotationY += mouseX;
        transform.rotation = Quaternion.Euler(0f, rotationY, 0f);

        rotationX -= mouseY;
        // Pitch stays within plus or minus upDownLimit, 80 degrees by default.
        rotationX = Mathf.Clamp(rotationX, -upDownLimit, upDownLimit);
        playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0f, 0f);
    }

    void HandleTapEffect()
    {
        if (Input.GetMouseButtonDown(1))
        {

                if (!isIlluminating)
                {
                    // Position the light slightly in front of the player
                    spotlight.transform.position = transform.position + new Vector3(0, 1.5f, 0f);
                    // This script places the light 1.5 above the player only at the moment it
                    // switches on.
                    spotlight.intensity = lightIntensity;
                    spotlight.range = lightRadius;
                    isIlluminating = true;
                }
                else
                {
                    // Turn off spotlight
                    spotlight.intensity = 0;
                    // Off means zero intensity and range; the Light component itself stays
                    // enabled.
                    spotlight.range = 0;
                    isIlluminating = false;
                }
            
        }
    }
}
