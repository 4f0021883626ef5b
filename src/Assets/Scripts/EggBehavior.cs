using UnityEngine;

/// <summary>
/// Plays the egg's sound while the camera is within threshold and the spotlight is enabled. The
/// egg's scale pulses all the time.
/// </summary>
public class EggBehavior : MonoBehaviour
{
    public GameObject cameraObject; // Reference to the camera (or player)
    public Light spotlight; // Reference to the spotlight
    public float threshold = 5f; // How close the camera needs to be to the egg to detect animation

    private AudioSource audioSource;
    public GameObject interactPromptUI; // Reference to the UI prompt (Canvas)


    private bool isScalingUp = true; // Tracks if the egg is growing or shrinking
    private Vector3 originalScale; // Store the original scale of the egg
    /// <summary>
    /// This is an absolute offset added to each axis, not a fraction. With 0.05, an original scale
    /// of (2,2,2) swings between 1.95 and 2.05.
    /// </summary>
    public float scaleAmount = 0.05f; // Controls how much the egg scales (5% change)
    /// <summary>
    /// Used as radians per second in Sin, so one full pulse takes 2π/scaleSpeed seconds. With the
    /// value 2, that is about 3.14 s.
    /// </summary>
    public float scaleSpeed = 2f; // Controls how fast the egg scales

    public GameObject player; // Reference to the player (or camera)

    // Start is called before the first frame update
    void Start()
    {
        // Get the Audio Source component attached to the egg GameObject
        audioSource = GetComponent<AudioSource>();
        // Without an AudioSource the egg still pulses but stays silent.
        if (audioSource == null)
        {
            Debug.LogWarning("No AudioSource found on the egg GameObject!");
        }
        
        // Store the original scale of the egg
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Calculate the distance between the camera and the egg
        float distance = Vector3.Distance(cameraObject.transform.position, transform.position);

        // Check if the spotlight is on
        bool isSpotlightOn = spotlight != null && spotlight.enabled;

        // If the camera is within the threshold distance AND the spotlight is on
        if (distance < threshold && isSpotlightOn)
        {
            // Play the Audio Source if it's not already playing
            if (audioSource != null && !audioSource.isPlaying)
            {
                // The isPlaying check keeps the clip from restarting every frame while the
                // condition holds.
                audioSource.Play();
            }
        }

        // Scale the egg continuously
        ScaleEgg();
    }

    // This function handles the continuous scaling animation of the egg
    void ScaleEgg()
    {
        // Calculate the new scale factor using a sine wave for smooth scaling
        float scaleFactor = scaleAmount * Mathf.Sin(Time.time * scaleSpeed);

        // Apply the scaling to the egg (within 5% range of the original scale)
        transform.localScale = originalScale + new Vector3(scaleFactor, scaleFactor, scaleFactor);
    }

}
