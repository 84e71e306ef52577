/*
 * When a player with tile-based movement enters its trigger, this door beams the player to the
 * arrival tile of its linked door and snaps the camera there.
 */
using UnityEngine;

public class DungeonDoor : Door
{
    [SerializeField]
    DungeonDoor connectedTo;

    [SerializeField]
    Vector3Int enterPointOffset = Vector3Int.zero;

    /// <summary>
    /// Links only this side; a two-way passage needs Connect called on both doors.
    /// </summary>
    public void Connect(DungeonDoor dungeonDoor)
    {
        connectedTo = dungeonDoor;
    }

    private void OnTriggerEnter(Collider other)
    {
        PlayerMovementTileBased playerMovement = other.GetComponent<PlayerMovementTileBased>();
        // Unlinked doors do nothing, and neither do colliders without player movement.
        if (playerMovement && connectedTo != null)
        {

            playerMovement.BeamTo(connectedTo.GetEnterPoint());
            FindAnyObjectByType<CameraController>().JumpToPlayer();
        }
    }

    /// <summary>
    /// The arrival tile is the door's tile plus the per-door offset.
    /// </summary>
    public Vector3Int GetEnterPoint()
    {
        return VectorHelper.ToVector3Int(transform.position) + enterPointOffset;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(GetEnterPoint(), Vector3Int.one);
        if (connectedTo != null)
        {
            Gizmos.DrawLine(transform.position, connectedTo.GetEnterPoint());
        }
    }
}
