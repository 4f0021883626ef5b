using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class TrailerPlayer : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    private string nextSceneName = "MainScene1";
    private float holdTime = 0f;
    private float requiredHoldTime = 1.5f;
    private bool isSkipping = false;

    void Start()
    {
        videoPlayer.loopPointReached += OnVideoFinished;
        videoPlayer.Play();
    }

    void Update()
    {
        // Check if spacebar is being held down
        if (Input.GetKey(KeyCode.Space))
        {
            holdTime += Time.deltaTime;
            
            // If held for required time, skip the trailer
            if (holdTime >= requiredHoldTime && !isSkipping)
            {
                isSkipping = true;
                SkipVideo();
            }
        }
        else
        {
            // Reset if key is released
            holdTime = 0f;
        }
    }

    void OnVideoFinished(VideoPlayer vp)
    {
        // Only switch scenes if video finished naturally
        if (!isSkipping)
        {
            SceneManager.LoadScene(nextSceneName);
        }
    }

    void SkipVideo()
    {
        videoPlayer.Stop();
        SceneManager.LoadScene(nextSceneName);
    }
}
