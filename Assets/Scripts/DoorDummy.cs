/*
 * Marks a door spot on a placeholder room and records where it leads, either another dummy or a
 * placed DungeonDoor. After spawning, DungeonDoor holds the real door, and GetconnectedDoor
 * resolves the link to a real target.
 */
using UnityEngine;

public class DoorDummy : MonoBehaviour
{
    [SerializeField]
    DoorDummy connectedToDummy;
    DungeonDoor dungeonDoor;
    public DungeonDoor DungeonDoor { get => dungeonDoor; set => dungeonDoor = value; }


    [SerializeField]
    DungeonDoor connectedDoor;

    private void OnDrawGizmos()
    {
        if (connectedToDummy)
        {

            Gizmos.DrawLine(transform.position, connectedToDummy.transform.position);
        }
        else if (connectedDoor)
        {

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, connectedDoor.transform.position);
        }
        else
        {

            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 1);
        }
    }
    public void ConnectToDummy(DoorDummy doorDummy)
    {
        connectedToDummy = doorDummy;

    }

    public DungeonDoor GetconnectedDoor()
    {
        // A direct door link wins over a dummy link, and that door is also linked back to this
        // dummy's real door, so both directions work.
        if (connectedDoor != null)
        {
            Debug.Log($"YES I HAVE AN EXTERANAL LINK!");
            connectedDoor.Connect(DungeonDoor);
            return connectedDoor;
        }
        else if (connectedToDummy != null)
        {
            return connectedToDummy.DungeonDoor;
        }
        return null;
    }
}
