// Host: the dungeon's room layouts and their lib (DungeonRoomLib), standing in for the room prefabs and the lib
// asset. A room is 7 x 7 tiles around its root (the walking height): floor, a wall ring with a door in the middle of
// each side it has doors on (a DungeonDoor that beams the player to the door it is linked to, one tile inside that
// room; a block behind it, so a door that Modify hides leaves a nook), a skinned ground sprite, a rubble block that
// RandomOnOff may take away, and the combat room: a CombatTriggerRandom covering the floor, whose enemies stand at
// its offsets. The lib holds a normal layout for each set of sides with one door, a special one (a pillar) and the
// exit room (the level exit), both with a door on every side. Built once, kept under Engine.PrefabRoot.
using System.Collections.Generic;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class DungeonRooms
    {
        /// <summary>The ground's sprites for the skins 0, 1 and 2 (DungeonSkinnedElement).</summary>
        public static readonly string[] Skins = { "StoneFloor", "MossFloor", "IceFloor" };
        const int Half = 3;
        /// <summary>A room's root, at the walking height: it is built here and placed by its root.</summary>
        static readonly Vector3Int Centre = new Vector3Int(0, 1, 0);

        static DungeonRoomLib lib;

        /// <summary>The lib, built again once the engine's reset has taken its rooms.</summary>
        public static DungeonRoomLib Lib => lib && lib.GetExitLayout() ? lib : lib = BuildLib();

        static DungeonRoomLib BuildLib()
        {
            var rooms = new List<DungeonRoomLayout>();
            // every set of sides (north, south, west, east) with a door on at least one
            for (int sides = 1; sides < 16; sides++)
                rooms.Add(Layout("Room", (sides & 1) != 0, (sides & 2) != 0, (sides & 4) != 0, (sides & 8) != 0));
            DungeonRoomLayout special = Layout("PillarRoom", true, true, true, true);
            LevelScene.Entity("Pillar", Centre, true, special.transform);
            DungeonRoomLayout exit = Layout("ExitRoom", true, true, true, true);
            LevelScene.MakeExit(exit.transform, Centre);
            return ScriptableObject.CreateInstance<DungeonRoomLib>()
                .Set("roomLayouts", rooms.ToArray())
                .Set("specialLayouts", new[] { special })
                .Set("exitLayouts", new[] { exit });
        }

        static DungeonRoomLayout Layout(string name, bool north, bool south, bool west, bool east)
        {
            Transform room = LevelScene.Prefab(name).transform;
            room.position = Centre;
            LevelScene.Floor(room, -Half, Half, -Half, Half);

            GameObject ground = Make("Ground", room, Vector3.down);
            SpriteRenderer sprite = ground.AddComponent<SpriteRenderer>();
            sprite.sprite = Sprite.Create(Skins[0]);
            DungeonSkinnedElement skinned = ground.AddComponent<DungeonSkinnedElement>()
                .Set("skinA", Sprite.Create(Skins[0])).Set("skinB", Sprite.Create(Skins[1])).Set("skinC", Sprite.Create(Skins[2]))
                .Set("spriteRenderer", sprite);

            var doors = new Dictionary<Vector3Int, DungeonDoor[]>();
            foreach (var (dir, has) in new[] { (Vector3Int.forward, north), (Vector3Int.back, south), (Vector3Int.left, west), (Vector3Int.right, east) })
                doors[dir] = has ? new[] { Door(room, dir) } : new DungeonDoor[0];
            foreach (var (dir, side) in doors)
                for (int i = -Half - 1; i <= Half; i++)
                {
                    // each side's run of the ring turns the corner it ends at; the door takes its middle
                    Vector3Int wall = Centre + dir * (Half + 1) + new Vector3Int(dir.z, 0, -dir.x) * i;
                    if (i != 0 || side.Length == 0) LevelScene.Entity("Wall", wall, true, room);
                }

            LevelScene.Entity("Rubble", Centre + new Vector3Int(-2, 0, -2), true, room).gameObject.AddComponent<RandomOnOff>();

            GameObject combat = LevelScene.TriggerBox("CombatRoom", room, Centre);
            combat.GetComponent<BoxCollider>().size = new Vector3(2 * Half + 1, 0.5f, 2 * Half + 1);
            CombatTriggerRandom trigger = combat.AddComponent<CombatTriggerRandom>();
            trigger.enemiePositionsOffset = new[] { new Vector3(-2, 0, 2), new Vector3(2, 0, 2) };

            return room.gameObject.AddComponent<DungeonRoomLayout>()
                .Set("northDungeonDoors", doors[Vector3Int.forward])
                .Set("southDungeonDoors", doors[Vector3Int.back])
                .Set("westhDungeonDoors", doors[Vector3Int.left])
                .Set("eastDungeonDoors", doors[Vector3Int.right])
                .Set("combattrigger", trigger)
                .Set("skinnedElements", new[] { skinned });
        }

        /// <summary>
        /// An open door in the middle of the side dir: a trigger tile with its entity (solid while closed), a sprite
        /// shown while closed, the floor under it and a block behind it; its enter point is the tile inside it.
        /// </summary>
        static DungeonDoor Door(Transform room, Vector3Int dir)
        {
            Vector3Int tile = Centre + dir * (Half + 1);
            GameObject door = LevelScene.TriggerBox(Name(dir) + "Door", room, tile);
            MapEntity entity = door.AddComponent<MapEntity>();
            SpriteRenderer closed = Make("DoorSprite", door.transform).AddComponent<SpriteRenderer>();
            closed.sprite = Sprite.Create("Door");
            LevelScene.Entity("Floor", tile + Vector3Int.down, true, room);
            LevelScene.Entity("Wall", tile + dir, true, room);
            return door.AddComponent<DungeonDoor>()
                .Set("doorEntities", new[] { entity })
                .Set("visObjects", new[] { closed })
                .Set("isOpen", true)
                .Set("doorDust", door.AddComponent<ParticleSystem>())
                .Set("doorType", DoorTypes.STONE)
                .Set("openDoorIndicators", new GameObject[0])
                .Set("enterPointOffset", -dir);
        }

        static string Name(Vector3Int dir) =>
            dir == Vector3Int.forward ? "North" : dir == Vector3Int.back ? "South" : dir == Vector3Int.left ? "West" : "East";
    }
}
