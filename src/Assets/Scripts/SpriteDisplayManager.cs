using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Shows note sprites. ShowSpriteAtIndex freezes the game until F is pressed, and the other two
/// paths time out and play audio.
/// </summary>
public class SpriteDisplayManager : MonoBehaviour
{
    public Image spriteImage; // Reference to the Image component
    public Sprite[] spriteImages; // Sprite array to hold multiple sprites
    public AudioClip[] audioClips; // Audio clips to play with sprites
    /// <summary>
    /// Measured in scaled seconds and used only by the two timed display paths.
    /// </summary>
    public int displayDuration; // How long the sprite stays visible
    private AudioSource audioSource;
    private Coroutine displayCoroutine;

    public Canvas canvas;
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        spriteImage.gameObject.SetActive(false); // Hide image at start
    }

    public void ShowSpriteAtIndex(int index)
    {
        if (index >= 0 && index < spriteImages.Length) // Bounds check
        {
            spriteImage.gameObject.SetActive(true);

            // Stop the current coroutine if it is already running
            if (displayCoroutine != null)
            {
                spriteImage.gameObject.SetActive(false);
                // Stopping a pause in progress leaves timeScale at 0 until the new coroutine gets
                // its own key press.
                StopCoroutine(displayCoroutine);
            }

            // Start coroutine to display and pause
            displayCoroutine = StartCoroutine(PauseUntilKey(KeyCode.F, index));
        }
        else
        {
            Debug.LogError("Index out of bounds!");
        }
    }

    IEnumerator DisplaySpriteAtIndexCoroutine(int index)
    {
        spriteImage.gameObject.SetActive(true);
        spriteImage.sprite = spriteImages[index]; // Set the sprite

        // Play the corresponding audio clip, if available
        if (audioClips != null && index < audioClips.Length && audioClips[index] != null)
        {
            audioSource.PlayOneShot(audioClips[index]); // Play the sound
        }
        else
        {
            Debug.LogWarning("No audio clip assigned for sprite at index " + index);
        }

        // WaitForSeconds uses scaled time, so if timeScale is 0 this display never times out.
        yield return new WaitForSeconds(displayDuration); // Wait for the duration
        spriteImage.gameObject.SetActive(false); // Hide image after
    }

    public void ShowAllSpritesSequentially()
    {
        StartCoroutine(DisplaySpritesForDuration());
    }

    private IEnumerator DisplaySpritesForDuration()
    {
        for (int i = 0; i < spriteImages.Length; i++)
        {
            spriteImage.gameObject.SetActive(true);
            spriteImage.sprite = spriteImages[i]; // Set the sprite

            // Play the corresponding audio clip, if available
            if (audioClips != null && i < audioClips.Length && audioClips[i] != null)
            {
                audioSource.PlayOneShot(audioClips[i]); // Play the sound
            }
            else
            {
                Debug.LogWarning("No audio clip assigned for sprite at index " + i);
            }

            yield return new WaitForSeconds(displayDuration); // Wait for the duration
        }
        spriteImage.gameObject.SetActive(false); // Hide image at the end
    }

    // Coroutine to pause until a key is pressed
    IEnumerator PauseUntilKey(KeyCode key, int index)
    {
        spriteImage.gameObject.SetActive(true);
        spriteImage.sprite = spriteImages[index]; // Set the sprite

        // Besides letting the sprite render, this frame wait keeps the F press that opened the
        // note from closing it in the same frame.
        yield return null; // Wait a frame for sprite to render

        // Pause the game
        Time.timeScale = 0f;

        // Unlock and show the cursor
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        // Wait for the user to press the unpause key
        while (!Input.GetKeyDown(key))
        {
            // yield null still resumes every frame at timeScale 0, so the key can be detected
            // while paused.
            yield return null; // Wait for a frame before checking input again
        }

        // Hide the sprite after the key is pressed
        spriteImage.gameObject.SetActive(false);

        // Resume the game
        Time.timeScale = 1f;

        // Lock and hide the cursor again
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
