using UnityEngine;
using UnityEngine.SceneManagement;

public class SuperDuper : MonoBehaviour
{
    public string newSceneName = "MainMenu"; // Specify the scene to load
    public static event System.Action OnSceneUnloaded; // Event triggered after scene unload

    private void OnEnable()
    {
        // Subscribe to the SceneManager's unload event
        SceneManager.sceneUnloaded += HandleSceneUnloaded;
    }

    private void OnDisable()
    {
        // Unsubscribe to prevent multiple subscriptions
        SceneManager.sceneUnloaded -= HandleSceneUnloaded;
    }

    // Call this method to switch scenes
    public void SwitchScene()
    {
        // Ensure that the new scene exists
        if (string.IsNullOrEmpty(newSceneName))
        {
            Debug.LogError("New scene name is not set!");
            return;
        }

        // Start the scene-switching process
        StartCoroutine(SwitchSceneCoroutine());
    }

    private System.Collections.IEnumerator SwitchSceneCoroutine()
    {
        // Get the current (active) scene
        Scene currentScene = SceneManager.GetActiveScene();

        // Start loading the new scene asynchronously and wait until it's done
        AsyncOperation loadOperation = SceneManager.LoadSceneAsync(newSceneName, LoadSceneMode.Additive);
        while (!loadOperation.isDone)
        {
            yield return null;
        }

        Debug.Log($"New scene '{newSceneName}' loaded.");

        // Unload the old scene after the new scene is fully loaded
        SceneManager.UnloadSceneAsync(currentScene);
    }

    private void HandleSceneUnloaded(Scene unloadedScene)
    {
        Debug.Log($"Scene '{unloadedScene.name}' unloaded.");
        OnSceneUnloaded?.Invoke(); // Trigger the event when a scene is unloaded
    }
}
