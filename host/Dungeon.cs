// Host: the dungeon levels' content (LevelScene.Content), from the room layouts of DungeonRooms.cs. "Dungeon" holds a
// ProcDungeon: the GameManager has it walk its rooms at (100, 1, 100) and on, link their doors and put the player
// start in the first room. "Crypt" holds hand-placed room markers (RoomLayoutDummy, with a DoorDummy at each door)
// that the level's DungeonCreator fills with fitting layouts and links: an entrance hall with the start and a door
// of its own, linked to the first room's west door; that room's east door to the second room, whose north door leads
// to the third, with the exit. Both levels' skin comes from LevelData.json.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Dungeon
    {
        public const string Scene = "Dungeon";
        public const string Crypt = "Crypt";
        public static readonly Vector3Int CryptStart = new Vector3Int(1, 1, 1);
        /// <summary>The hall's own door, on its east wall.</summary>
        public static readonly Vector3Int HallDoor = new Vector3Int(5, 1, 1);
        /// <summary>Where the crypt's rooms stand (RoomLayoutDummy): the first, the one east of it, and the one north of that.</summary>
        public static readonly Vector3Int[] CryptRooms = { new Vector3Int(25, 1, 1), new Vector3Int(40, 1, 1), new Vector3Int(40, 1, 16) };

        public static void Build()
        {
            MapSize(new Vector3Int(0, -1, 0), new Vector3Int(200, 6, 200));
            GameObject start = LevelScene.Prefab("PlayerStart");
            start.AddComponent<PlayerStartPos>();
            Make("ProcDungeon", Make("Level").transform).AddComponent<ProcDungeon>()
                .Set("roomLib", DungeonRooms.Lib)
                .Set("playerStart", start);
        }

        public static void BuildCrypt()
        {
            MapSize(new Vector3Int(-2, -1, -2), new Vector3Int(50, 6, 25));
            Object.FindObjectOfType<DungeonCreator>().Set("roomLib", DungeonRooms.Lib);

            // the hall: floor from (0, 0) to (4, 2), walled, with its door in the east wall
            Transform level = Make("Level").transform;
            LevelScene.Floor(level, 0, 4, 0, 2);
            for (int x = -1; x <= 5; x++)
                for (int z = -1; z <= 3; z++)
                    if ((x < 0 || x > 4 || z < 0 || z > 2) && new Vector3Int(x, 1, z) != HallDoor) LevelScene.Entity("Wall", new Vector3Int(x, 1, z), true, level);
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = CryptStart;
            GameObject hallDoor = LevelScene.TriggerBox("HallDoor", level, HallDoor);
            DungeonDoor door = hallDoor.AddComponent<DungeonDoor>()
                .Set("doorEntities", new[] { hallDoor.AddComponent<MapEntity>() })
                .Set("visObjects", new SpriteRenderer[0])
                .Set("isOpen", true)
                .Set("doorDust", hallDoor.AddComponent<ParticleSystem>())
                .Set("enterPointOffset", Vector3Int.left);

            RoomLayoutDummy first = Room(level, 0, west: true, east: true), second = Room(level, 1, west: true, north: true), third = Room(level, 2, south: true);
            first.WestDoorDumies[0].Set("connectedDoor", door);
            Link(first.EastDoorDumies[0], second.WestDoorDumies[0]);
            Link(second.NorthDoorDumies[0], third.SouthhDoorDumies[0]);
            LevelScene.MakeExit(level, CryptRooms[2] + new Vector3Int(0, 0, 2));
        }

        /// <summary>The map's box: the dungeon's rooms lie far from the small levels' box.</summary>
        static void MapSize(Vector3Int origin, Vector3Int size) =>
            Object.FindObjectOfType<MapManager>().Set("mapOrigin", origin).Set("mapSize", size);

        /// <summary>A room marker with a door marker on each side asked for, where the layout's door will be.</summary>
        static RoomLayoutDummy Room(Transform level, int index, bool north = false, bool south = false, bool west = false, bool east = false)
        {
            GameObject room = Make("RoomDummy" + (index + 1), level);
            room.transform.position = CryptRooms[index];
            DoorDummy[] Side(bool has, Vector3Int dir) =>
                has ? new[] { Make("DoorDummy", room.transform, dir * 4).AddComponent<DoorDummy>() } : new DoorDummy[0];
            return room.AddComponent<RoomLayoutDummy>()
                .Set("northDoorDumies", Side(north, Vector3Int.forward)).Set("southhDoorDumies", Side(south, Vector3Int.back))
                .Set("westDoorDumies", Side(west, Vector3Int.left)).Set("eastDoorDumies", Side(east, Vector3Int.right));
        }

        static void Link(DoorDummy a, DoorDummy b)
        {
            a.ConnectToDummy(b);
            b.ConnectToDummy(a);
        }
    }
}
