/*
 * Builds a dungeon by walking a random path over a grid of room slots, recording each new slot
 * with its neighbour links in RoomData. Each slot then gets a spawned layout, neighbouring rooms
 * get linked door pairs, and the player is placed in the first created room. The first and last
 * created rooms have their combat trigger turned off.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProcDungeon : MonoBehaviour
{
    [SerializeField]
    GameObject room;

    RoomData[,,] rooms;

    public Vector3Int mapSize = new Vector3Int(200, 10, 200);
    int maxRoomSize = 20;

    [SerializeField]
    DungeonRoomLib roomLib;

    public GameObject playerStart;

    /// <summary>
    /// One grid slot of the walk: its position, the slot reached across each side, and the layout
    /// spawned there.
    /// </summary>
    public class RoomData
    {
        public Vector3Int worldPos;
        public RoomData northNeighbour;
        public RoomData southNeighbour;
        public RoomData westNeighbour;
        public RoomData eastNeighbour;
        public DungeonRoomLayout myRoom;

    }



    public void Init(int skinID)
    {
        int maxRooms = 7;
        int roomStepSize = 25;
        int currentErrorCount = 0;
        int launchErrorCount = 15;
        Vector3Int[] dirs = {

            Vector3Int.forward,
            Vector3Int.back,
            Vector3Int.left,
            Vector3Int.right
        };

        Vector3Int originPoint = new Vector3Int(100, 1, 100);



        List<RoomData> roomDatas = new List<RoomData>();
        rooms = new RoomData[mapSize.x, mapSize.y, mapSize.z];


        RoomData formerRoom = null;
        // The walk stops once 8 distinct rooms exist, since the test allows a count of up to 7, or
        // after 15 blocked steps in a row; revisiting a room moves the walk without adding one.
        while (roomDatas.Count <= maxRooms && currentErrorCount < launchErrorCount)
        {
            var randomDirIndex = Random.Range(0, dirs.Length);
            var randomDir = dirs[randomDirIndex];

            // Rooms sit 25 units apart; from the origin at x and z 100, legal centers are 25, 50
            // and so on up to 175, because 0 and 200 fail IsOutside.
            var newRoomPosToTest = originPoint + randomDir * roomStepSize;
            if (IsOutside(newRoomPosToTest))
            {
                currentErrorCount++;
                continue;
            }
            currentErrorCount = 0;

            originPoint += randomDir * roomStepSize;


            var currentRoom = rooms[originPoint.x, originPoint.y, originPoint.z];
            if (currentRoom == null)
            {

                currentRoom = new RoomData();
                currentRoom.worldPos = originPoint;
                rooms[originPoint.x, originPoint.y, originPoint.z] = currentRoom;
                roomDatas.Add(currentRoom);
            }

            if (formerRoom != null)
            {
                // Stepping forward (+z) puts the new room north of the previous one, so the new
                // room gets a south link back; the other directions mirror this.
                if (randomDir == Vector3Int.forward)
                {
                    currentRoom.southNeighbour = formerRoom;
                    formerRoom.northNeighbour = currentRoom;
                }
                if (randomDir == Vector3Int.back)
                {
                    currentRoom.northNeighbour = formerRoom;
                    formerRoom.southNeighbour = currentRoom;
                }
                if (randomDir == Vector3Int.left)
                {
                    currentRoom.eastNeighbour = formerRoom;
                    formerRoom.westNeighbour = currentRoom;
                }
                if (randomDir == Vector3Int.right)
                {
                    currentRoom.westNeighbour = formerRoom;
                    formerRoom.eastNeighbour = currentRoom;
                }
            }


            formerRoom = currentRoom;
        }

        for (int i = 0; i < roomDatas.Count; i++)
        {
            int northDoors = 0;
            int southDoors = 0;
            int westDoors = 0;
            int eastDoors = 0;

            var data = roomDatas[i];

            // A side has at most one door, one for each neighbour found during the walk.
            if (data.westNeighbour != null)
            {
                westDoors = 1;
            }
            if (data.eastNeighbour != null)
            {
                eastDoors = 1;
            }
            if (data.northNeighbour != null)
            {
                northDoors = 1;
            }
            if (data.southNeighbour != null)
            {
                southDoors = 1;

            }

            // Range(0, 100) yields 0 to 99, so a non-exit room becomes special with a 15 in 100
            // chance.
            int chanceForSpecial = Random.Range(0, 100);
            int minChanceForSpecial = 15;

            // Exit and special layouts are drawn without regard to doors, so Modify hides the
            // sides with no neighbour; regular layouts already match the counts.
            if (i == roomDatas.Count - 1)
            {
                var roomLayout = Instantiate(roomLib.GetExitLayout(), data.worldPos, Quaternion.identity);
                roomLayout.Modify(northDoors, southDoors, westDoors, eastDoors);
                data.myRoom = roomLayout;
            }
            else if (chanceForSpecial < minChanceForSpecial)
            {
                var roomLayout = Instantiate(roomLib.GetSpecialLayout(), data.worldPos, Quaternion.identity);
                roomLayout.Modify(northDoors, southDoors, westDoors, eastDoors);
                data.myRoom = roomLayout;
            }
            else
            {
                var roomLayout = Instantiate(roomLib.GetFittingLayouts(northDoors, southDoors, westDoors, eastDoors), data.worldPos, Quaternion.identity);
                data.myRoom = roomLayout;
            }


            var combattrigger = data.myRoom.Trigger;
            var doors = data.myRoom.GetAllDoors();

            combattrigger.SetupDoors(doors);
            data.myRoom.SetSkin(skinID);





        }
        // Handling only east and north covers every link once, because each pass connects both
        // doors and the partner room sees the same link as west or south.
        foreach (var roomData in roomDatas)
        {

            var myRoom = roomData.myRoom;
            if (roomData.eastNeighbour != null)
            {
                Debug.Log($"Has east neighbour");
                var other = roomData.eastNeighbour.myRoom;
                if (other != null)
                {
                    myRoom.EastDungeonDoors[0].Connect(other.WesthDungeonDoors[0]);
                    other.WesthDungeonDoors[0].Connect(myRoom.EastDungeonDoors[0]);
                    Debug.Log($"CONNECTING");
                }
            }
            if (roomData.northNeighbour != null)
            {
                Debug.Log($"Has north neighbour");
                var other = roomData.northNeighbour.myRoom;
                if (other != null)
                {
                    myRoom.NorthDungeonDoors[0].Connect(other.SouthDungeonDoors[0]);
                    other.SouthDungeonDoors[0].Connect(myRoom.NorthDungeonDoors[0]);
                    Debug.Log($"CONNECTING");
                }
            }
        }

        // GetAllDoors lists north doors first, so the player starts at the arrival tile of the
        // first room's first remaining door.
        var enterPoint = roomDatas[0].myRoom.GetAllDoors()[0].GetEnterPoint();
        Instantiate(playerStart, enterPoint, Quaternion.identity);
        roomDatas[0].myRoom.Trigger.gameObject.SetActive(false);
        roomDatas[roomDatas.Count - 1].myRoom.Trigger.gameObject.SetActive(false);
    }

    bool IsOutside(Vector3Int pos)
    {
        // x and z must stay at least 20 units from either map edge, and y only within the map
        // height.
        if (pos.x >= mapSize.x - maxRoomSize || pos.x < maxRoomSize || pos.y >= mapSize.y || pos.y < 0 || pos.z >= mapSize.z - maxRoomSize || pos.z < maxRoomSize)
        {
            return true;
        }
        return false;
    }
}
