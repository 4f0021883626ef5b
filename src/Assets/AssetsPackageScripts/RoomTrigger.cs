using UnityEngine;

/// <summary>
/// Needs a trigger collider. It reports player_1 entry and exit to RoomManager.Instance, which must
/// already exist.
/// </summary>
public class RoomTrigger : MonoBehaviour
{
    public string roomName; // Can be used to distinguish rooms if needed

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("player_1")) // Make sure your player has the "player_1" tag
        {
            RoomManager.Instance.PlayerEnteredRoom(this);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("player_1")) // Make sure your player has the "player_1" tag
        {
            RoomManager.Instance.PlayerExitedRoom(this);
        }
    }
}
