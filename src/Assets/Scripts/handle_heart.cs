using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the slow heartbeat while heart_stable is true and the fast one otherwise. A room change
/// makes the heart unstable for heart_unstable_duration seconds.
/// </summary>
public class handle_heart : MonoBehaviour
{



    public bool heart_stable = true;
    public float heart_unstable_duration;
    public RoomManager RoomManager_1;
    private string room;
    public AudioSource heartbeat_slow, heartbeat_fast;
    private bool coroutine_running = false;
    private Coroutine unstable_coroutine;
    // Start is called before the first frame update
    void Start()
    {
        room = RoomManager_1.current_room;
        if (heartbeat_slow == null || heartbeat_fast == null)
        {
            // If either clip source is missing, both fields point at the same AudioSource on this
            // object.
            heartbeat_slow = GetComponent<AudioSource>();
            heartbeat_fast = GetComponent<AudioSource>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // handle room change for unstable heart
        if (RoomManager_1.current_room != room)
        {
            
            // room is updated before handling, so each change fires only once.
            room = RoomManager_1.current_room;
            handle_room_change();


        }

        // play stable or unstable heartbeat
        heart_beat_manage();

    }

    public void heart_beat_manage()
    {
        if (heart_stable == true)
        {
            //change to slow, and if it already slow just play
            if (heartbeat_slow.isPlaying == false)
            {
                heartbeat_slow.Play();
                
            }
            heartbeat_fast.Stop();
        }
        else
        {
            //change to fast and if it already fast just play
            heartbeat_slow.Stop();
            if (heartbeat_fast.isPlaying == false)
            {
                heartbeat_fast.Play();
            }
        }
    }

    // handle heartbeat room change
    public void handle_room_change()
    {
        heart_stable = false;
        // A new room change within the window restarts the timer, so the unstable time counts from
        // the latest change.
        if (coroutine_running)
        {
            StopCoroutine(unstable_coroutine);
        }
        unstable_coroutine = StartCoroutine(ChangeValueAfterDelay(heart_unstable_duration));
        coroutine_running = true;
        
        
    }

    /// <summary>
    /// Scaled wait, so time spent paused does not count toward the delay.
    /// </summary>
    IEnumerator ChangeValueAfterDelay(float delay)
    {
        // Wait for the specified delay in seconds
        yield return new WaitForSeconds(delay);

        // Change the value after the delay
        heart_stable = true;
        coroutine_running = false;
        Debug.Log($"Heart is stable {heart_stable}");
    }
}
