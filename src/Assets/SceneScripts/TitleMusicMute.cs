using UnityEngine;
using UnityEngine.UI;

public class TitleMusicMute : MonoBehaviour
{
    public AudioSource musicSource;      // Assign the AudioSource in the Inspector
    public Text buttonText;             // Assign the Text component of the button in the Inspector
    public GameObject TitleMuteButton;    // Assign the TitleMuteButton GameObject in the Inspector
    public GameObject TitleUnMuteButton;  // Assign the TitleUnMuteButton GameObject in the Inspector

    private bool isMuted = false;       // Tracks mute status

    // This method will be linked to the button's onClick event
    public void ToggleMusic()
    {
        // Toggle the mute state
        isMuted = !isMuted;
        if (musicSource != null)
        {
            musicSource.mute = isMuted; // Mute or unmute the music
        }

        // Update the button text
        if (buttonText != null)
        {
            buttonText.text = isMuted ? "Unmute" : "Mute"; // Change text based on state
        }

        // Update GameObjects visibility
        if (TitleMuteButton != null)
        {
            TitleMuteButton.SetActive(!isMuted); // Hide when muted
        }
        if (TitleUnMuteButton != null)
        {
            TitleUnMuteButton.SetActive(isMuted); // Show when muted
        }
    }
}
