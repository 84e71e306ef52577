/*
 * A placeholder room placed in the scene; its door dummies on each side tell the builder which
 * layout to spawn there. After spawning, OrdneDummyTuerEchteTuerZu must run first so every door
 * dummy knows its real door. Once all rooms are mapped, ConnectDoors links each real door to the
 * door its dummy leads to.
 */
using UnityEngine;

public class RoomLayoutDummy : MonoBehaviour
{

    [SerializeField]
    DoorDummy[] northDoorDumies;

    [SerializeField]
    DoorDummy[] southhDoorDumies;

    [SerializeField]
    DoorDummy[] eastDoorDumies;

    [SerializeField]
    DoorDummy[] westDoorDumies;

    [SerializeField]
    int enemyPackID;

    Vector3 roomSize = new Vector3(13, 1, 13);

    DungeonRoomLayout dungeonRoomLayout;

    public DoorDummy[] NorthDoorDumies { get => northDoorDumies; }
    public DoorDummy[] SouthhDoorDumies { get => southhDoorDumies; }
    public DoorDummy[] EastDoorDumies { get => eastDoorDumies; }
    public DoorDummy[] WestDoorDumies { get => westDoorDumies; }
    public int EnemyPackID { get => enemyPackID; }

    /// <summary>
    /// Pairs dummies and real doors by index on the same side, so the layout needs at least as many
    /// doors on each side; the exact count matching in the library ensures this here.
    /// </summary>
    public void OrdneDummyTuerEchteTuerZu(DungeonRoomLayout dungeonRoomLayout)
    {

        this.dungeonRoomLayout = dungeonRoomLayout;

        for (int i = 0; i < northDoorDumies.Length; i++)
        {
            northDoorDumies[i].DungeonDoor = this.dungeonRoomLayout.NorthDungeonDoors[i];
        }

        for (int i = 0; i < southhDoorDumies.Length; i++)
        {
            southhDoorDumies[i].DungeonDoor = this.dungeonRoomLayout.SouthDungeonDoors[i];
        }

        for (int i = 0; i < eastDoorDumies.Length; i++)
        {
            eastDoorDumies[i].DungeonDoor = this.dungeonRoomLayout.EastDungeonDoors[i];
        }

        for (int i = 0; i < westDoorDumies.Length; i++)
        {
            westDoorDumies[i].DungeonDoor = this.dungeonRoomLayout.WesthDungeonDoors[i];
        }
    }
    public void ConnectDoors()
    {
        // Markers left without a room, whether outside the map or without a fitting layout, are
        // skipped here.
        if (!dungeonRoomLayout)
        {
            Debug.LogWarning($"NO LAYOUT AVAILABLE FOR {transform.name}");
            return;
        }
        for (int i = 0; i < northDoorDumies.Length; i++)
        {
            // GetconnectedDoor is evaluated twice per dummy, and with a direct door link each call
            // also points that door back at this dummy's real door.
            if (northDoorDumies[i].GetconnectedDoor() != null)
            {
                dungeonRoomLayout.NorthDungeonDoors[i].Connect(northDoorDumies[i].GetconnectedDoor());
            }
        }

        for (int i = 0; i < southhDoorDumies.Length; i++)
        {
            if (southhDoorDumies[i].GetconnectedDoor() != null)
            {
                dungeonRoomLayout.SouthDungeonDoors[i].Connect(southhDoorDumies[i].GetconnectedDoor());
            }
        }

        for (int i = 0; i < eastDoorDumies.Length; i++)
        {
            Debug.Log($"EAST DUMMieS");
            if (eastDoorDumies[i].GetconnectedDoor() != null)
            {
                dungeonRoomLayout.EastDungeonDoors[i].Connect(eastDoorDumies[i].GetconnectedDoor());
            }
        }

        for (int i = 0; i < westDoorDumies.Length; i++)
        {
            if (westDoorDumies[i].GetconnectedDoor() != null)
            {
                dungeonRoomLayout.WesthDungeonDoors[i].Connect(westDoorDumies[i].GetconnectedDoor());
            }
        }
    }
    private void OnDrawGizmos()
    {
        // Shows the 13 by 1 by 13 room area in the editor.
        Gizmos.DrawWireCube(transform.position, roomSize);
    }
}
