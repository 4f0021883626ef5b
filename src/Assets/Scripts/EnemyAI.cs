using UnityEngine;
using UnityEngine.AI; // Required for NavMeshAgent

/// <summary>
/// Chases the player through the NavMeshAgent while within detectionRange (inclusive) and clears
/// the path otherwise.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public Transform player;        // Reference to the player
    public float detectionRange = 10f; // The range in which the enemy detects the player

    private NavMeshAgent navAgent;  // Reference to the NavMeshAgent component

    void Start()
    {
        // Get the NavMeshAgent component
        navAgent = GetComponent<NavMeshAgent>();
        if (navAgent == null)
        {
            Debug.LogError("NavMeshAgent component is missing!");
        }
    }

    void Update()
    {
        // With no player assigned the agent keeps whatever path it last had.
        if (player == null)
            return;

        // Calculate the distance between the enemy and the player
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);

        // If the player is within the detection range, move towards the player
        if (distanceToPlayer <= detectionRange)
        {
            // Set the NavMeshAgent's destination to the player's position
            navAgent.SetDestination(player.position);
        }
        else
        {
            // If the player is outside the detection range, stop moving
            navAgent.ResetPath();
        }
    }

    // This function is used to visualize the detection range in the Scene view
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // The sphere shows the same range that Update compares against.
        Gizmos.DrawWireSphere(transform.position, detectionRange);
    }
}
