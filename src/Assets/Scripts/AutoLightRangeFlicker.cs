using System.Collections;
using UnityEngine;

/// <summary>
/// Now and then pulses a point light's range up to maxRange and back to zero, with an optional
/// sound.
/// </summary>
public class AutoLightRangeFlicker : MonoBehaviour
{
    public Light pointLight; // Reference to the point light
    public float flickerDuration = 2f; // Duration of one flicker cycle
    public float maxRange = 10f; // Max range of the light when flickering
    public float minWaitTime = 3f; // Minimum time between automatic flickers
    public float maxWaitTime = 10f; // Maximum time between automatic flickers
    public float intensity = 1f; // Light intensity during flicker
    public AudioSource audioSource; // Reference to the AudioSource

    private bool isFlickering = false; // To prevent multiple flickering at the same time

    void Start()
    {
        if (pointLight != null)
        {
            pointLight.enabled = false; // Ensure the light is off at the start
            pointLight.range = 0f; // Set light range to 0
        }
        StartCoroutine(AutomaticFlickerLoop());
    }

    /// <summary>
    /// Runs for the object's lifetime. Each flicker is awaited, so flickers never overlap. The gap
    /// between flicker starts is waitTime plus flickerDuration.
    /// </summary>
    IEnumerator AutomaticFlickerLoop()
    {
        while (true)
        {
            // Wait a random time between minWaitTime and maxWaitTime
            float waitTime = Random.Range(minWaitTime, maxWaitTime);
            yield return new WaitForSeconds(waitTime);

            if (!isFlickering && pointLight != null)
            {
                // Start a flicker cycle
                yield return StartCoroutine(FlickerLight());
            }
        }
    }

    IEnumerator FlickerLight()
    {
        isFlickering = true;

        // Play the sound when the light flickers
        if (audioSource != null)
        {
            audioSource.Play();
        }

        pointLight.enabled = true; // Turn the light on
        pointLight.intensity = intensity; // Set the light's intensity

        // Flicker from 0 to maxRange
        float elapsed = 0f;
        while (elapsed < flickerDuration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / flickerDuration;
            // Triangle wave: t=0 gives 0, t=0.5 gives maxRange, t=1 gives 0. Lerp clamps, so a
            // last frame that pushes t past 1 still gives 0.
            pointLight.range = Mathf.Lerp(0, maxRange, 1 - Mathf.Abs(2 * t - 1)); // Flicker to 0 at the end
            yield return null; // Wait until the next frame
        }

        // Ensure light is completely off after flickering
        pointLight.enabled = false;
        pointLight.range = 0f; // Ensure the light range is 0

        isFlickering = false;
    }
}
