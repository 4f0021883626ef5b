using UnityEngine;

public class SpotlightAnimator : MonoBehaviour
{
    public Light spotLight;
    public float duration = 2.0f;      // Duration for the effect (in seconds)
    public float maxRange = 20.0f;     // Maximum range of the spotlight

    private bool isAnimating = false;
    private float timeElapsed = 0f;
    private bool isTurningOn = true;

    void Start()
    {
        if (spotLight == null)
        {
            spotLight = GetComponent<Light>();
        }

        // Make sure the spotlight is off at the beginning
        spotLight.enabled = false;
        spotLight.range = 0;
    }

    void Update()
    {
        // Check for mouse click to start the animation
        if (Input.GetMouseButtonDown(0) && !isAnimating)
        {
            spotLight.enabled = true;
            isAnimating = true;
            isTurningOn = true;  // Spotlight is turning on
            timeElapsed = 0f;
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
                    isTurningOn = false;  // Switch to turning off after half duration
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
