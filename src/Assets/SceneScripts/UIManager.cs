using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    // Load the Main Menu scene
    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
      public void StartGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("SampleScene");
    }

    public void LoadTutorial()
    {
        SceneManager.LoadScene("Tutorial");
    }

    public void ShowOutro()
    {
        Debug.Log("*** Outro ***");
        SceneManager.LoadScene("MainMenu");
    }

    public void DeathScreen()
    {
        Debug.Log("*** Dead ***");
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Debug.Log("Quitting game...");
        Application.Quit(); // Quit the application
    }

    public void ButtonLayout(){
        Time.timeScale = 1;
        SceneManager.LoadScene("ButtonLayout");
    }

    public void ResumePausedGame()
    {
        Time.timeScale = 1; // Unpause the game
        SceneManager.UnloadSceneAsync("PauseMenu");

        Cursor.lockState = CursorLockMode.Locked; // Lock the cursor
        Cursor.visible = false; // Hide the cursor
    }

    public void PauseToMainMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
}
