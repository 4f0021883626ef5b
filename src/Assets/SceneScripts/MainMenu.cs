using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections; // Required for IEnumerator

public class MainMenu : MonoBehaviour
{
    [Header("Scene Management")]
    public string SceneToLoad; // Name of the scene to load when Play is clicked

    [Header("Button Sprites")]
    public Sprite playButtonDefaultSprite; // Sprite for Play button default state
    public Sprite playButtonHoverSprite;   // Sprite for Play button hover state
    public Sprite quitButtonDefaultSprite; // Sprite for Quit button default state
    public Sprite quitButtonHoverSprite;   // Sprite for Quit button hover state

    [Header("UI References")]
    public GameObject playButtonDefaultImage;
    public GameObject playButtonHoverImage;
    public GameObject quitButtonDefaultImage;
    public GameObject quitButtonHoverImage;
    public GameObject playButtonObject;  // Reference to the Play button GameObject
    public GameObject quitButtonObject;

    [Header("Title UI Objects")]
    public GameObject[] titleImageObjects; // Array of GameObjects to cycle through
    private int currentTitleIndex = 0; // Track the current GameObject to show

    public Sprite instructionSprite; // Instruction sprite for the Play button after hover

    [Header("Audio")]
    public AudioClip backgroundMusic; // The background music clip to play
    private AudioSource audioSource; // The AudioSource component that will play the clip

    private float titleCycleDuration = 2f; // Duration in seconds to show each title GameObject

    void Start()
    {
        // Ensure hover images are initially inactive
        playButtonHoverImage.SetActive(false);
        quitButtonHoverImage.SetActive(false);

        // Unlock and show the cursor
        Cursor.lockState = CursorLockMode.None; // Unlocks the cursor
        Cursor.visible = true;                  // Shows the cursor

        // Destroy the specific "DontDestroyOnLoad" GameObject if it still exists
        GameObject mainScript = GameObject.Find("main_script");
        if (mainScript != null)
        {
            Destroy(mainScript);
            Debug.Log("DontDestroyOnLoad object destroyed.");
        }

        // Initialize title objects: hide all then show the first one
        foreach (GameObject obj in titleImageObjects)
        {
            obj.SetActive(false);
        }

        if (titleImageObjects != null && titleImageObjects.Length > 0)
        {
            titleImageObjects[0].SetActive(true);
            InvokeRepeating(nameof(CycleTitleObjects), titleCycleDuration, titleCycleDuration);
        }
        else
        {
            Debug.LogWarning("No title image GameObjects assigned.");
        }

        // Get the AudioSource component attached to the MainMenu object
        audioSource = GetComponent<AudioSource>();

        // Ensure an AudioSource is attached if none exists
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Assign the background music clip to the AudioSource
        if (backgroundMusic != null)
        {
            audioSource.clip = backgroundMusic;
            audioSource.loop = true; // Ensure the music loops
            audioSource.Play();      // Play the background music
        }
        else
        {
            Debug.LogWarning("Background music is not assigned.");
        }
    }

    private void CycleTitleObjects()
    {
        if (titleImageObjects.Length == 0) return;

        titleImageObjects[currentTitleIndex].SetActive(false); // Hide current object
        currentTitleIndex = (currentTitleIndex + 1) % titleImageObjects.Length; // Move to next index (loop back if at end)
        titleImageObjects[currentTitleIndex].SetActive(true); // Show next object
    }

    public void OnPlayButtonHoverEnter()
    {
        playButtonDefaultImage.SetActive(false); // Hide Play default image
        playButtonHoverImage.SetActive(true);    // Show Play hover image
    }

    public void OnPlayButtonHoverExit()
    {
        playButtonDefaultImage.SetActive(true);  // Show Play default image
        playButtonHoverImage.SetActive(false);   // Hide Play hover image
    }

    public void OnQuitButtonHoverEnter()
    {
        quitButtonDefaultImage.SetActive(false); // Hide Quit default image
        quitButtonHoverImage.SetActive(true);    // Show Quit hover image
    }

    public void OnQuitButtonHoverExit()
    {
        quitButtonDefaultImage.SetActive(true);  // Show Quit default image
        quitButtonHoverImage.SetActive(false);   // Hide Quit hover image
    }

    public void PlayGame()
    {
        // Stop cycling title screens
        CancelInvoke(nameof(CycleTitleObjects));
        
        // Hide the current play and quit button GameObjects
        if (playButtonObject != null)
        {
            playButtonObject.SetActive(false);
        }
        if (quitButtonObject != null)
        {
            quitButtonObject.SetActive(false);
        }

        // Start coroutine to load the scene after the delay
        float delay = 0f; // Set the delay time in seconds
        StartCoroutine(LoadSceneAfterDelay(delay));
    }

    private IEnumerator LoadSceneAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay); // Wait for the specified delay

        // Load the scene asynchronously if a valid scene name is set
        if (!string.IsNullOrEmpty(SceneToLoad))
        {
            SceneManager.LoadSceneAsync(SceneToLoad);
        }
        else
        {
            Debug.LogError("SceneToLoad is not set. Please assign a scene name in the Inspector.");
        }
    }

    public void QuitGame()
    {
        Debug.Log("Quitting Game...");
        Application.Quit();
    }
}
