/*
 * Moves a first-person player through a CharacterController using the legacy input axes, applies
 * gravity and jumping, and turns the body for yaw and the camera for pitch.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public CharacterController characterController;
    public Transform cameraTransform;

    public float movementSpeed = 5f;
    public float mouseSensitivity = 2f;
    public float gravity = -9.81f;
    public float jumpHeight = 1.5f;

    private float pitch = 0f;
    private Vector3 velocity;

    void Start()
    {
        // A controller set in the Inspector is kept; otherwise the one on this object is used.
        if (!characterController)
        {
            characterController = GetComponent<CharacterController>();
        }

        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        // Handle Movement
        float moveX = Input.GetAxis("Horizontal");
        float moveZ = Input.GetAxis("Vertical");

        Vector3 move = transform.right * moveX + transform.forward * moveZ;

        // Horizontal and vertical motion are applied in two separate Move calls each frame.
        characterController.Move(move * movementSpeed * Time.deltaTime);

        // Apply Gravity
        if (characterController.isGrounded)
        {
            // Clearing fall speed on the ground stops it from building up while standing.
            velocity.y = 0f;

            // Allow the player to jump
            if (Input.GetButtonDown("Jump"))
            {
                // From v² = 2gh: with 1.5 and -9.81 this gives about 5.42 units per second upward.
                velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
            }
        }
        else
        {
            velocity.y += gravity * Time.deltaTime;
        }

        characterController.Move(velocity * Time.deltaTime);

        // Handle Mouse Look
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
        // Mouse axes are not scaled by deltaTime, since they already give this frame's movement.
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

        // Update the player's yaw (horizontal rotation)
        transform.Rotate(Vector3.up * mouseX);

        // Update the pitch (vertical rotation) for the camera
        pitch -= mouseY;
        // Clamping keeps the camera from flipping past straight up or straight down.
        pitch = Mathf.Clamp(pitch, -90f, 90f);
        cameraTransform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
    }
}
