using UnityEngine;

public class SpotlightWithSoundSync : MonoBehaviour
{
    public Light spotLight;
    public AudioSource audioSource;       // Assign the AudioSource playing the trumpet clip
    public float duration = 2.0f;         // Duration for the effect
    public float maxRange = 20.0f;        // Maximum range of the spotlight

    private bool isAnimating = false;
    private float timeElapsed = 0f;
    private bool isTurningOn = true;

    void Start()
    {
        if (spotLight == null)
        {
            spotLight = GetComponent<Light>();
        }

        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        // Make sure the spotlight is off at the beginning
        spotLight.enabled = false;
        spotLight.range = 0;
    }

    void Update()
    {
        // Check for mouse click to start the animation and play sound
        if (Input.GetMouseButtonDown(0) && !isAnimating)
        {
            spotLight.enabled = true;
            isAnimating = true;
            isTurningOn = true; // Spotlight is turning on
            timeElapsed = 0f;

            // Adjust the sound pitch to match the duration of the light animation
            if (audioSource != null)
            {
                // Adjust pitch to match duration
                audioSource.pitch = (audioSource.clip.length / duration);
                audioSource.Play();  // Play the sound effect
            }
        }

        // Handle the spotlight animation
        if (isAnimating)
        {
            timeElapsed += Time.deltaTime;

            if (isTurningOn)
            {
                // Turning the light on
                spotLight.range = Mathf.Lerp(0f, maxRange, timeElapsed / (duration / 2));
                if (timeElapsed >= duration / 2)
                {
                    isTurningOn = false;
                    timeElapsed = 0;
                }
            }
            else
            {
                // Turning the light off
                spotLight.range = Mathf.Lerp(maxRange, 0f, timeElapsed / (duration / 2));
                if (timeElapsed >= duration / 2)
                {
                    spotLight.range = 0;  // Ensure light is off
                    spotLight.enabled = false;
                    isAnimating = false;
                }
            }
        }
    }
}
