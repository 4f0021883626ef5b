/*
 * Runs the main game loop on top of the room manager. It collects eggs with the F key, advances a
 * numbered progression that opens and closes the theater, ward and asylum doors, and drains hit
 * points while the current room's enemy stays close. Each frame Update runs the door logic, the
 * egg loop and the damage check in that order, then checks Escape to pause. Death or the final
 * door hands control to other scenes. Note sprites from the display manager freeze time until F is
 * pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

using UnityEngine.InputSystem.XR;

public class GameFlow : MonoBehaviour
{

    public bool player_alive = true;
    public float door_threshold = 5f; // How close the camera needs to be to the door to trigger
    [Header("RandomVars")]
    private const string OutroSceneName = "Outro"; // Name of the scene to load
    private const string DeathSceneName = "DeathScreen";
    public float egg_threshold = 5f;
    /// <summary>
    /// Each hit removes one point; at zero or below the death scene loads.
    /// </summary>
    public int player_hp = 10;
    public float enemy_threshold = 2f;
    /// <summary>
    /// Seconds the player can stay within enemy_threshold of the active room's enemy before losing
    /// a point; also the value the countdown is refilled to.
    /// </summary>
    public float enemy_close_duration = 5f;

    //Pause Menu
    [Header("Pause Menu")]
    private bool _isPaused = false;
    /// <summary>
    /// Loaded additively on pause and unloaded on resume, so the game scene stays loaded
    /// underneath.
    /// </summary>
    private const string PauseSceneName = "PauseMenu"; // Name of the additive pause menu scene


    // Reference to the door GameObject -- May have multiple objects of the same
    public GameObject egg_main, egg_theater_key, egg_theater_buff, egg_ward_key, egg_ward_buff, interactPromptUI, player;
    public GameObject door_theater;
    public GameObject door_ward;
    public GameObject door_asylum;


    // Egg collection tracking
    private bool egg_main_collected = false;
    private bool egg_theater_key_collected = false;
    private bool egg_theater_buff_collected = false;
    private bool egg_ward_key_collected = false;
    private bool egg_ward_buff_collected = false;


    /// <summary>
    /// Progression: 0 needs the main egg and opens the theater door, 1 waits inside the theater for
    /// both theater eggs, 2 opens the ward door, 3 waits inside the ward for both ward eggs, and 4
    /// opens the asylum door and ends the game. It only moves forward by one.
    /// </summary>
    public int game_current_state = 0; // current game state


    /// <summary>
    /// Filled once in Start from the "enemy" tag; objects spawned later are not included.
    /// </summary>
    private GameObject[] enemies;
    /// <summary>
    /// One countdown shared by all enemies, not one per enemy.
    /// </summary>
    private float timeRemaining;

    public handle_heart handle_heart_1;


    private int timeout_1 = 0;

    //text
    public SpriteDisplayManager notes_handler;


    void Start()
    {
        Debug.Log("Game flow started");

        // Find all GameObjects with the "egg" tag
       eggs = GameObject.FindGameObjectsWithTag("egg");
       enemies = GameObject.FindGameObjectsWithTag("enemy");
       timeRemaining = enemy_close_duration;
    }

    // LoadScene to Pause Menu
   // Game Scene (already loaded)
    void TogglePauseScene()
     {
    // Flipping the flag lets the same Escape key both open and close the pause scene.
    _isPaused = !_isPaused;
    if (_isPaused)
    {
        // A time scale of zero halts deltaTime-driven movement and timers, but Update still runs,
        // which is why Escape can unpause.
        Time.timeScale = 0f;
        SceneManager.LoadScene(PauseSceneName, LoadSceneMode.Additive);
        Cursor.lockState = CursorLockMode.None; // 解锁鼠标
        Cursor.visible = true; // 显示鼠标
    }
    else
    {
        Time.timeScale = 1f;
        // Unloading is asynchronous and is not awaited here.
        SceneManager.UnloadSceneAsync(PauseSceneName);
        Cursor.lockState = CursorLockMode.Locked; // 锁定鼠标
        Cursor.visible = false; // 隐藏鼠标
    }
     }


    
    private GameObject[] eggs;
    public RoomManager RoomManager_1;



    void Update()
    {

        // Once the player has died nothing below runs, including the pause toggle.
        if(!destruction)
        {
            // Runs before the egg loop, so one F press near both a door and an egg does both. Eggs
            // are matched by GameObject name, and a collected egg is only hidden; it stays in the
            // eggs array.
            player_near_door();

        // egg collection  
        Vector3 playerPosition = player.transform.position;
        // Loop through all "egg" GameObjects
        foreach (GameObject egg in eggs)
        {
            
            // Check if close
            if (Vector3.Distance(playerPosition, egg.transform.position) <= egg_threshold && Input.GetKeyDown(KeyCode.F))
                {
                    // Handle egg logic
                    handle_egg_collection(egg.name);

                // Deactivate the egg
                egg.SetActive(false);
                }
                
        }
        // Runs every frame, even while a note sprite has frozen time; deltaTime is then zero, so
        // the countdown does not move.
        player_hp_control();

        // if esc is clicked
            if (UnityEngine.InputSystem.Keyboard.current.escapeKey.wasPressedThisFrame)
            {
                TogglePauseScene();
            }
        }


    }



    IEnumerator LoadFirstSceneAfterDelay(float delay)
    {
        // Wait for the specified delay in seconds
        yield return new WaitForSeconds(delay);
        Application.LoadLevel(0);
    }

    // All the destruction happens in here
    void player_hp_control()
    {
        Debug.Log($"Player HP: {player_hp}");
        Vector3 playerPosition = player.transform.position;
        
        foreach (GameObject enemy in enemies)
        {
            // Only the enemy whose object name matches the current room can hurt the player; names
            // are compared as exact strings.
            if ((RoomManager_1.current_room == "main_area" && enemy.name == "enemy_main") || ((RoomManager_1.current_room == ("theater")  && enemy.name == "enemy_theater_room") || (RoomManager_1.current_room == ("ward")  && enemy.name == "enemy_ward")))
            {
            // if player is close
            if (Vector3.Distance(playerPosition, enemy.transform.position) <= enemy_threshold)
            {

                // Example: with enemy_close_duration 5 at 60 frames a second, about 300 close
                // frames empty the timer. The next close frame costs one point and refills it to
                // 5. Ten such cycles take 10 HP to zero.
                if (timeRemaining > 0)
                {

                    timeRemaining -= Time.deltaTime;
                    // Any closeness switches to the fast heartbeat; the heart handler sets it back
                    // to stable only after a room change.
                    if (handle_heart_1.heart_stable)
                    {
                        handle_heart_1.heart_stable = false;
                    }
                }
                else
                {
                    player_hp--;
                    timeRemaining = enemy_close_duration;
                    if (handle_heart_1.heart_stable)
                    {
                        handle_heart_1.heart_stable = false;
                    }
                    // Sending every enemy back to its spawn point puts distance between them and
                    // the player after each hit.
                    RoomManager_1.ResetEnemies();

                }
            }
            else
            {
                // Stepping out of range for a single frame refills the whole timer.
                timeRemaining = enemy_close_duration;
            }
        }
        }


        // for death
        if(player_hp <= 0)
        {
            // Setting this first stops all later Update work before the scene switch takes effect.
            destruction = true;
            Debug.Log("*** GAME OVER ***");
            on_delete();
            Debug.Log("Player died!");
            // Game as paused 
            Time.timeScale = 0f; 

            // Switch scenes because we died
            SceneManager.LoadScene(DeathSceneName,LoadSceneMode.Single);
            // The cursor is freed so the death screen can be clicked.
            Cursor.lockState = CursorLockMode.None; // 解锁鼠标
            Cursor.visible = true; // 显示鼠标
        }
    }

    void on_delete()
    {
    }


    // Function to simulate collecting an egg
    public void handle_egg_collection(string egg_name)
    {
        // Any other name only logs. Collected flags are never cleared.
        if (egg_name == "egg_main")
        {
            egg_main_collected = true;
            
        }
        else if (egg_name == "egg_theater_key")
        {
            egg_theater_key_collected = true;
        }
        else if (egg_name == "egg_theater_buff")
        {
            egg_theater_buff_collected = true;
        }
        else if (egg_name == "egg_ward_key")
        {
            egg_ward_key_collected = true;
        }
        else if (egg_name == "egg_ward_buff")
        {
            egg_ward_buff_collected = true;
        }
        else
        {
            Debug.Log("None");
        }
    }


    /// <summary>
    /// Uses real time, so the wait still ends while a note sprite has set the time scale to zero.
    /// </summary>
    IEnumerator LoadMainMenuAfterDelay(float delay)
    {
        // Wait for the specified delay in seconds
        yield return new WaitForSecondsRealtime(delay);
        // load scene main menu
        SceneManager.LoadSceneAsync("MainMenu");
    }

    /// <summary>
    /// Set only on death; Update checks it before doing anything.
    /// </summary>
    private bool destruction;
    /// <summary>
    /// Makes the first note show once after the main egg is picked up, rather than every frame.
    /// </summary>
    bool show_once = false;
    bool noteShowing = false;
    
    // Game flow API
    void player_near_door()
    {


        // Distances to all three doors are computed each frame, though each state uses at most
        // one.
        float distance_l = Vector3.Distance(player.transform.position, door_theater.transform.position);
        float distance_r = Vector3.Distance(player.transform.position, door_ward.transform.position);
        float distance_a = Vector3.Distance(player.transform.position, door_asylum.transform.position);

        Debug.Log($"Game current state : {game_current_state}");

        if (game_current_state == 0) // first round of game play
        {
            if (egg_main_collected && !show_once)
            {
                show_once = true;
                notes_handler.ShowSpriteAtIndex(0);
            }

            // A door opens by setting its two leaves straight to plus or minus 90 degrees on the
            // local Y axis, with no animation.
            if (egg_main_collected && distance_l < door_threshold && Input.GetKeyDown(KeyCode.F))
            {
                // show sprite
                notes_handler.ShowSpriteAtIndex(1);

                // The door object needs children with exactly these names, since Find returns null
                // otherwise.
                Transform left_door = door_theater.transform.Find("Door_frame_right");
                Transform right_door = door_theater.transform.Find("Door_frame_left");

                Vector3 targetRotation_1 = new Vector3(0, 90, 0);
                Vector3 targetRotation_2 = new Vector3(0, -90, 0);
                left_door.localRotation = Quaternion.Euler(targetRotation_1);
                right_door.localRotation = Quaternion.Euler(targetRotation_2);

                game_current_state = 1;
            }
        }
        else if (game_current_state == 1) // second round of game play
        {
            // While the player is in the theater the doors are forced shut every frame, keeping
            // the player inside until both theater eggs are held.
            if ( RoomManager_1.current_room == "theater")
            {
                Transform left_door = door_theater.transform.Find("Door_frame_right");
                Transform right_door = door_theater.transform.Find("Door_frame_left");

                Vector3 targetRotation_1 = new Vector3(0, 0, 0);
                Vector3 targetRotation_2 = new Vector3(0, 0, 0);
                left_door.localRotation = Quaternion.Euler(targetRotation_1);
                right_door.localRotation = Quaternion.Euler(targetRotation_2);

                // If both eggs were already collected when the player walks in, the doors close
                // and reopen in the same frame and the state moves on at once.
                if (egg_theater_key_collected && egg_theater_buff_collected)
                {
                    notes_handler.ShowSpriteAtIndex(2);
                    
                    
                    // end scene animation
                    
                    targetRotation_1 = new Vector3(0, 90, 0);
                    targetRotation_2 = new Vector3(0, -90, 0);
                    left_door.localRotation = Quaternion.Euler(targetRotation_1);
                    right_door.localRotation = Quaternion.Euler(targetRotation_2);
                    game_current_state = 2;

                }
            }
        }
        else if (game_current_state == 2)
        {
           
            
            // Unlike the theater door, the ward door needs no egg here, only being near it and
            // pressing F.
            if (distance_r < door_threshold && Input.GetKeyDown(KeyCode.F))
            {
                Debug.Log("Open Ward Door");
                notes_handler.ShowSpriteAtIndex(3);

                Transform left_door = door_ward.transform.Find("DoorD_Right");
                Transform right_door = door_ward.transform.Find("DoorD_Left");

                Vector3 targetRotation_1 = new Vector3(0, 90, 0);
                Vector3 targetRotation_2 = new Vector3(0, -90, 0);
                left_door.localRotation = Quaternion.Euler(targetRotation_1);
                right_door.localRotation = Quaternion.Euler(targetRotation_2);


                game_current_state = 3;
            }
        }
        else if (game_current_state == 3)
        {
            // Same shut-in rule as the theater: the ward doors stay closed until both ward eggs
            // are held.
            if(RoomManager_1.current_room == "ward")
            {
                Transform left_door = door_ward.transform.Find("DoorD_Right");
                Transform right_door = door_ward.transform.Find("DoorD_Left");

                Vector3 targetRotation_1 = new Vector3(0, 0, 0);
                Vector3 targetRotation_2 = new Vector3(0, 0, 0);
                left_door.localRotation = Quaternion.Euler(targetRotation_1);
                right_door.localRotation = Quaternion.Euler(targetRotation_2);

                if (egg_ward_key_collected && egg_ward_buff_collected)
                {
                    notes_handler.ShowSpriteAtIndex(4);

                    targetRotation_1 = new Vector3(0, 90, 0);
                    targetRotation_2 = new Vector3(0, -90, 0);
                    left_door.localRotation = Quaternion.Euler(targetRotation_1);
                    right_door.localRotation = Quaternion.Euler(targetRotation_2);
                    game_current_state = 4;
                }
            }
            
        }
        else if (game_current_state == 4)
        {
            
            // Final step: hides the prompt, shows note 6 and loads the main menu after 8 real
            // seconds.
            if (distance_a < door_threshold && Input.GetKeyDown(KeyCode.F))
            {
                interactPromptUI.SetActive(false);
                Debug.Log("Open Asylum Door");
                
                
                Debug.Log("!!Game End!!");
                notes_handler.ShowSpriteAtIndex(6);

                
                // Define the delay time in seconds
                float delay = 8f;

                // Start the coroutine with the defined delay
                StartCoroutine(LoadMainMenuAfterDelay(delay));
            }
            

            
        }
        if (!player_alive)
        {
            Debug.Log("Reset Game");
        }
    }
}
