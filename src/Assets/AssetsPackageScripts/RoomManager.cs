/*
 * Keeps one persistent manager that records which named room the player is in and shows only that
 * room's enemy. Room trigger components report entries and exits. The manager then updates
 * current_room, switches the three enemy objects on or off, and moves all of them back to fixed
 * spawn points. Other scripts read current_room and call ResetEnemies after hurting the player.
 */
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    public static RoomManager Instance { get; private set; } // Singleton instance
    public GameObject enemy_main, enemy_ward, enemy_theater;
    public string current_room = "main_area"; // Track the current room 

    private RoomTrigger currentRoom;         // Track which room the player is in

    private void Start()
    {
        // All three enemies stay hidden until the first trigger enter or exit picks one to show.
        enemy_main.active = false;
        enemy_ward.active = false;
        enemy_theater.active = false;
    }

    private void Awake()
    {
        // Singleton pattern
        if (Instance != null && Instance != this)
        {
            // A second copy destroys itself, so only the first instance survives scene loads.
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Function to handle when a player enters a room
    public void PlayerEnteredRoom(RoomTrigger room)
    {
        currentRoom = room;
        Debug.Log($"RoomManager: Player is now in room: {currentRoom.roomName}");
        current_room = currentRoom.roomName;
        ResetEnemies();


        // Any name other than "theater" or "ward" shows the main-area enemy, so unnamed triggers
        // count as the main area.
        if(current_room == "theater")
        {
            enemy_main.active = false;
            enemy_ward.active = false;
            enemy_theater.active = true;
        }
        else if(current_room == "ward")
        {
            enemy_main.active = false;
            enemy_ward.active = true;
            enemy_theater.active = false;
        }
        else
        {
            enemy_main.active = true;
            enemy_ward.active = false;
            enemy_theater.active = false;
        }
        ResetEnemies();
    }

    // Function to handle when a player exits a room 
    public void PlayerExitedRoom(RoomTrigger room)
    {
        // Leaving a trigger other than the recorded one, as with overlapping rooms, keeps the
        // current room; leaving the recorded one falls back to "main_area".
        if (currentRoom == room)
        {
            currentRoom = null;
        }
        current_room = currentRoom == null ? "main_area" : currentRoom.roomName;
        ResetEnemies();
        if (current_room == "theater")
        {
            enemy_main.active = false;
            enemy_ward.active = false;
            enemy_theater.active = true;
        }
        else if (current_room == "ward")
        {
            enemy_main.active = false;
            enemy_ward.active = true;
            enemy_theater.active = false;
        }
        else
        {
            enemy_main.active = true;
            enemy_ward.active = false;
            enemy_theater.active = false;
        }
        ResetEnemies();
    }

    // Function to get the player's current room
    public RoomTrigger GetCurrentRoom()
    {
        return currentRoom;
    }

    public void ResetEnemies()
    {
        // Positions are local, so they are relative to each enemy's parent; hidden enemies are
        // moved too.
        enemy_main.transform.localPosition = new Vector3(-14.07f, 5.13f, 24.5f);
        enemy_theater.transform.localPosition = new Vector3(1.69f, 5.6f, -11.2f);
        enemy_ward.transform.localPosition = new Vector3(-35.7f, 8.66f, -6.84f);
    }
}
