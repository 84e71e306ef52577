// Tests of the dungeon levels and the enemy info: the Dungeon (ProcDungeon's rooms from the layouts of
// host/DungeonRooms.cs) and the Crypt (DungeonCreator's rooms on hand-placed markers), their door teleports and
// skins; the enemy stats labels on the show-stats input, the description on hover and the reveal cone, in the Arena.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the Engine collection run one after another rather than in parallel, since each
    /// loads scenes into the one static Engine.
    /// </summary>
    [Collection("Engine")]
    public class DungeonTests : EngineTest
    {
        /// <summary>
        /// World steps counted since Load; Step compares it with its value before the move, so a
        /// step counts as done only when OnWorldFinished fires again.
        /// </summary>
        int worldSteps;

        void Load(string scene)
        {
            Engine.LoadSceneNow(scene);
            GameEventManager.instance.OnWorldFinished += () => worldSteps++;
            Engine.Frames(3);
        }

        void Step(Vector3Int dir)
        {
            int before = worldSteps;
            // Tile x goes to the stick's x and tile z to its y; dir.y is ignored, so
            // Vector3Int.right gives (1, 0).
            InputSystem.SetValue("Move", new Vector2(dir.x, dir.z));
            // Fails with this message when OnWorldFinished has not fired again within RunUntil's
            // limit of 900.
            Assert.True(Engine.RunUntil(() => worldSteps > before, 900), "the world did not step");
        }

        /// <summary>A host command (stats, mouse, reveal, a move), then a few frames.</summary>
        static void Command(string verb, string arg = "")
        {
            // When Apply returns false the test fails at once, before any frames run.
            Assert.True(Controls.Apply(verb, arg));
            Engine.Frames(3);
        }

        /// <summary>A click on the shown button of that name, as the host's click command does it.</summary>
        static void Click(string button)
        {
            // Press goes straight to onClick, past the EventSystem; per the Selectable stub it
            // does nothing on an inactive or non-interactable button, and Single throws unless
            // exactly one button has the name.
            Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == button).Press();
            Engine.Frame();
        }

        static Vector3Int PlayerTile => MapManager.instance.GetCurrentPlayerPos();
        static DungeonRoomLayout[] Rooms => Object.FindObjectsOfType<DungeonRoomLayout>();
        /// <summary>
        /// The door this one leads to, read from its connectedTo field.
        /// </summary>
        static DungeonDoor Linked(DungeonDoor door) => (DungeonDoor)door.Get("connectedTo");
        static Vector3Int Tile(Component c) => Vector3Int.RoundToInt(c.transform.position);
        /// <summary>
        /// The room whose centre lies within 4 tiles of the tile on both x and z; a tile at (27, 1,
        /// 3) with a room at (25, 1, 0) gives 2 and 3, both within 4, so that room. Single throws
        /// if no room or two rooms match.
        /// </summary>
        static DungeonRoomLayout RoomAt(Vector3Int tile) =>
            Rooms.Single(r => Mathf.Abs(tile.x - r.transform.position.x) <= 4 && Mathf.Abs(tile.z - r.transform.position.z) <= 4);
        static string[] Grounds => Look.Lines().Where(l => l.StartsWith("sprite Ground: ")).ToArray();
        static bool Shown(string start) => Look.Lines().Any(l => l.StartsWith(start));

        // ---- the levels are built from their room layouts ----

        [Fact]
        public void TheDungeonsRoomsAreLinkedByDoorsAlongTheWalkAndThePlayerStartsInTheFirst()
        {
            Load(Dungeon.Scene);
            Assert.Equal(8, Rooms.Length);
            foreach (DungeonRoomLayout room in Rooms)
                foreach (DungeonDoor door in room.GetAllDoors())
                {
                    // the neighbour the walk stepped to, a room step that way, links back through its facing door
                    DungeonDoor other = Linked(door);
                    Vector3Int dir = Tile(door) - Tile(room);
                    // dir / 4 truncates, so only a door 4 or more tiles off the centre on an axis
                    // counts on that axis: a door at (4, 0, 0) from the centre gives (1, 0, 0) *
                    // 25, the neighbour room 25 tiles east.
                    Assert.Equal(Tile(room) + new Vector3Int(dir.x / 4 * 25, 0, dir.z / 4 * 25), Tile(other.GetComponentInParent<DungeonRoomLayout>()));
                    // Links go both ways: the linked door leads back to this one.
                    Assert.Same(door, Linked(other));
                    Assert.True(door.IsOpen);
                }
            // the first room holds the start at its first door, and no fight; nor does the exit room
            DungeonRoomLayout first = RoomAt(PlayerTile);
            // The player stands on the first door's enter point, the tile a door puts the player
            // on.
            Assert.Equal(first.GetAllDoors()[0].GetEnterPoint(), PlayerTile);
            // An inactive Trigger object means no fight in that room.
            Assert.False(first.Trigger.gameObject.activeSelf);
            DungeonRoomLayout exit = Object.FindObjectOfType<DrivenEndTrigger>().GetComponentInParent<DungeonRoomLayout>();
            Assert.False(exit.Trigger.gameObject.activeSelf);
            // Six of eight: every room but the start and the exit has its fight.
            Assert.Equal(6, Rooms.Count(r => r.Trigger.gameObject.activeSelf));
            // the level data's skin 1
            Assert.Equal(8, Grounds.Length);
            // Every room wears the same skin, one ground sprite each.
            Assert.All(Grounds, g => Assert.Contains(": MossFloor at ", g));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheCryptsRoomsStandOnTheirMarkersWithFittingDoorsLinkedAsTheMarkersSay()
        {
            Load(Dungeon.Crypt);
            Assert.Equal(3, Rooms.Length);
            DungeonRoomLayout[] rooms = Dungeon.CryptRooms.Select(RoomAt).ToArray();
            // Each room is centred exactly on its marker tile, in the order of Dungeon.CryptRooms.
            for (int i = 0; i < 3; i++) Assert.Equal(Dungeon.CryptRooms[i], Tile(rooms[i]));
            // Door counts as (north, south, west, east), see Doors: the first room opens west and
            // east, the second north and west, the third south only.
            Assert.Equal((0, 0, 1, 1), Doors(rooms[0]));
            Assert.Equal((1, 0, 1, 0), Doors(rooms[1]));
            Assert.Equal((0, 1, 0, 0), Doors(rooms[2]));

            DungeonDoor hall = Object.FindObjectsOfType<DungeonDoor>().Single(d => Tile(d) == Dungeon.HallDoor);
            // Each link is checked both ways: hall to the first room's west door, first room east
            // to second west, second north to third south.
            Assert.Same(rooms[0].WesthDungeonDoors[0], Linked(hall));
            Assert.Same(hall, Linked(rooms[0].WesthDungeonDoors[0]));
            Assert.Same(rooms[1].WesthDungeonDoors[0], Linked(rooms[0].EastDungeonDoors[0]));
            Assert.Same(rooms[0].EastDungeonDoors[0], Linked(rooms[1].WesthDungeonDoors[0]));
            Assert.Same(rooms[2].SouthDungeonDoors[0], Linked(rooms[1].NorthDungeonDoors[0]));
            Assert.Same(rooms[1].NorthDungeonDoors[0], Linked(rooms[2].SouthDungeonDoors[0]));
            // every room is a fight whose doors are its own
            foreach (DungeonRoomLayout room in rooms)
                Assert.Equal(room.GetAllDoors(), (Door[])room.Trigger.Get("doors"));
            Assert.All(Grounds, g => Assert.Contains(": IceFloor at ", g));
            Assert.Equal(3, Grounds.Length);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AMarkerThatNoLayoutFitsStaysEmptyAndTheOtherRoomsAreStillLinked()
        {
            // The scene's content builder is kept so the finally below can put it back; other
            // tests in the collection load the Crypt unchanged.
            System.Action crypt = LevelScene.Content[Dungeon.Crypt];
            LevelScene.Content[Dungeon.Crypt] = () =>
            {
                crypt();
                // two doors on one side: no layout of the library has that
                GameObject odd = new GameObject("OddMarker");
                odd.transform.position = new Vector3Int(10, 1, 20);
                odd.AddComponent<RoomLayoutDummy>().Set("northDoorDumies", new[] { odd.AddComponent<DoorDummy>(), odd.AddComponent<DoorDummy>() })
                    .Set("southhDoorDumies", new DoorDummy[0]).Set("westDoorDumies", new DoorDummy[0]).Set("eastDoorDumies", new DoorDummy[0]);
            };
            try { Load(Dungeon.Crypt); }
            finally { LevelScene.Content[Dungeon.Crypt] = crypt; }
            // Still three rooms: nothing is built on the odd marker, and the crypt's own links
            // below are unchanged.
            Assert.Equal(3, Rooms.Length);
            DungeonRoomLayout[] rooms = Dungeon.CryptRooms.Select(RoomAt).ToArray();
            Assert.Same(rooms[1].WesthDungeonDoors[0], Linked(rooms[0].EastDungeonDoors[0]));
            Assert.Same(rooms[2].SouthDungeonDoors[0], Linked(rooms[1].NorthDungeonDoors[0]));
        }

        /// <summary>
        /// Door counts per side in the order north, south, west, east.
        /// </summary>
        static (int, int, int, int) Doors(DungeonRoomLayout room) =>
            (room.NorthDungeonDoors.Length, room.SouthDungeonDoors.Length, room.WesthDungeonDoors.Length, room.EastDungeonDoors.Length);

        [Fact]
        public void KeyNineSetsEveryRoomToTheNextSkin()
        {
            Load(Dungeon.Crypt);
            // The Crypt opens on IceFloor, so four presses run StoneFloor, MossFloor, IceFloor and
            // wrap back to StoneFloor: three skins in a cycle.
            string[] order = { "StoneFloor", "MossFloor", "IceFloor", "StoneFloor" };
            foreach (string skin in order)
            {
                Input.Press(KeyCode.Alpha9);
                Engine.Frame();
                Assert.All(Grounds, g => Assert.Contains(": " + skin + " at ", g));
            }
        }

        // ---- a door moves the player into the linked room ----

        [Fact]
        public void SteppingOntoADoorBeamsThePlayerIntoTheLinkedRoom()
        {
            Load(Dungeon.Scene);
            // The start door: the only door whose enter point is the player's tile.
            DungeonDoor door = Rooms.SelectMany(r => r.GetAllDoors()).Single(d => d.GetEnterPoint() == PlayerTile);
            DungeonDoor other = Linked(door);
            // From the enter point toward the door tile, so holding Move walks the player onto the
            // door.
            Vector3Int dir = Tile(door) - PlayerTile;
            InputSystem.SetValue("Move", new Vector2(dir.x, dir.z));
            // the camera cuts to the player in the frame of the beam, the room it left far off the screen
            Assert.True(Engine.RunUntil(() => PlayerTile == other.GetEnterPoint(), 300));
            Vector3 seen = Camera.main.WorldToScreenPoint(MapManager.instance.GetPlayer().transform.position);
            Assert.InRange(seen.x, 0, Screen.width);
            Assert.InRange(seen.y, 0, Screen.height);
            // Then the world step finishes, and the player's transform sits exactly on the enter
            // point.
            Assert.True(Engine.RunUntil(() => worldSteps > 0, 900));
            Assert.Equal((Vector3)other.GetEnterPoint(), MapManager.instance.GetPlayer().transform.position);
            Assert.Same(other.GetComponentInParent<DungeonRoomLayout>(), RoomAt(PlayerTile));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheHallDoorLeadsIntoTheFirstRoomWhoseFightShutsItsDoorsAndOnlyThenLabelsItsEnemies()
        {
            Load(Dungeon.Crypt);
            DungeonRoomLayout first = RoomAt(Dungeon.CryptRooms[0]);
            // the rooms' enemies wait hidden for their fights: no labels yet
            Command("stats");
            Assert.False(Shown("image Avatar: "));
            // Takes HallDoor.x - 1 steps to the right, one world step each.
            for (int x = 1; x < Dungeon.HallDoor.x; x++) Step(Vector3Int.right);
            Assert.Equal(first.WesthDungeonDoors[0].GetEnterPoint(), PlayerTile);
            Assert.True(Engine.RunUntil(() => first.GetAllDoors().All(d => !d.IsOpen) && StateManager.instance.CurrentState == GameStates.Gameplay, 900));
            // Two labels now: the first room's enemies are shown once its fight starts.
            Assert.Equal(2, Look.Lines().Count(l => l.StartsWith("image Avatar: ")));
            // a shut door is solid: no way back to the hall until the fight is over
            Command("left");
            Engine.Frames(30);
            Assert.Equal(first.WesthDungeonDoors[0].GetEnterPoint(), PlayerTile);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- the enemy info ----

        [Fact]
        public void TheShowStatsInputShowsALabelForEachEnemyNearbyWhileItIsHeld()
        {
            Load(Arena.Scene);
            Assert.False(Shown("image Avatar: "));
            Command("stats");
            string[] lines = Look.Lines().ToArray();
            // Substring(14) drops the 14 characters of "image Avatar: ", leaving the icon names in
            // label order.
            Assert.Equal(new[] { "GruntIcon", "GruntIcon", "ShooterIcon", "NestIcon" },
                lines.Where(l => l.StartsWith("image Avatar: ")).Select(l => l.Substring(14)));
            // hearts: the grunts' and the nest's 3, the shooter's 2
            Assert.Equal(11, lines.Count(l => l == "image Heart: FullHeart"));
            Assert.Single(lines, l => l == "image Highlight: LabelHighlight");
            Command("stats");
            Assert.False(Shown("image Avatar: "));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ALabelClickOrTheScrollButtonsSelectAnotherEnemyAndShowOnlyItsFields()
        {
            Load(Arena.Scene);
            DrivenBehaviour[] enemies = Object.FindObjectOfType<ShowEnemyStatsManager>().currentEnemies.ToArray();
            bool Fields(DrivenBehaviour e) => e.transform.Find("AttackInfo").gameObject.activeSelf && e.transform.Find("MoveInfo").gameObject.activeSelf;
            int changes = 0;
            GameEventManager.instance.OnEnemySelectionChanged += () => changes++;
            Assert.Equal(new[] { true, false, false, false }, enemies.Select(Fields));

            Command("stats");
            // EnemyLabel3 selects the third enemy, index 2.
            Click("EnemyLabel3");
            Assert.Equal(1, changes);
            Assert.Equal(new[] { false, false, true, false }, enemies.Select(Fields));

            // ScrollUp moves to the next enemy and from the last wraps to the first; ScrollDown
            // from the first wraps to the last.
            InputSystem.actions.FindAction("ScrollUp").Press();
            Engine.Frames(2);
            Assert.Equal(new[] { false, false, false, true }, enemies.Select(Fields));
            InputSystem.actions.FindAction("ScrollUp").Press();
            Engine.Frames(2);
            Assert.Equal(new[] { true, false, false, false }, enemies.Select(Fields));
            InputSystem.actions.FindAction("ScrollDown").Press();
            Engine.Frames(2);
            Assert.Equal(new[] { false, false, false, true }, enemies.Select(Fields));
            // Four changes: the click and three scrolls.
            Assert.Equal(4, changes);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void HoveringAnEnemyShowsItsDescriptionWithItsPatternsAndLeavingItHidesIt()
        {
            Load(Arena.Scene);
            Command("mouse", Arena.GruntAt.x + " " + Arena.GruntAt.z);
            string[] lines = Look.Lines().ToArray();
            Assert.Contains("text EnemyName: Grunt", lines);
            Assert.Contains("text EnemyStats: Damage: 1", lines);
            Assert.Contains("image MugShot: Grunt", lines);
            // the grunt's ring of attack fields and its four ways to move, in the middle of the 9 x 9 grids
            Assert.Contains("grid AttackGrid: ......... / ......... / ......... / ...xxx... / ...xox... / ...xxx... / ......... / ......... / .........", lines);
            Assert.Contains("grid WalkGrid: ......... / ......... / ......... / ...oxo... / ...xox... / ...oxo... / ......... / ......... / .........", lines);

            Command("mouse", Arena.ShooterAt.x + " " + Arena.ShooterAt.z);
            // The shooter's fields run along its row and its column, three tiles each way from the
            // middle.
            Assert.Contains("grid AttackGrid: ......... / .oooxooo. / .oooxooo. / .oooxooo. / .xxxoxxx. / .oooxooo. / .oooxooo. / .oooxooo. / .........", Look.Lines());
            Command("mouse", "1 4");
            Assert.False(Shown("text EnemyName: "));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheAimStickRevealsTheEnemiesInItsConeAndTurningItCancellingOrLettingGoHidesThemAgain()
        {
            Load(Arena.Scene);
            DrivenBehaviour[] enemies = Object.FindObjectsOfType<DrivenBehaviour>();
            DrivenBehaviour grunt = enemies.Single(e => Tile(e) == Arena.GruntAt), far = enemies.Single(e => Tile(e) == Arena.NestAt);
            // Its info is hidden first, so the checks below see what the reveal does.
            grunt.GetComponent<ShowAllEnemyInfos>().ShowAll(false);
            Command("reveal", "right");
            Assert.True(grunt.transform.Find("AttackInfo").gameObject.activeSelf);
            // the nest is 8 right and 4 up of the player: inside the cone to the right
            Assert.True(far.transform.Find("AttackInfo").gameObject.activeSelf);
            // the cone's outline: 45° each side of the aim, ten tiles long
            Assert.Contains("line RevealCone round (1.00, 1.00, 1.00), (8.07, 1.00, -6.07), (8.07, 1.00, 8.07)", Look.Lines());
            Command("reveal", "down");
            Assert.False(grunt.transform.Find("AttackInfo").gameObject.activeSelf);
            Assert.False(far.transform.Find("AttackInfo").gameObject.activeSelf);
            Command("reveal", "right");
            // reveal with no direction cancels: the cone and the revealed info go.
            Command("reveal");
            Assert.False(Shown("line RevealCone"));
            Assert.False(grunt.transform.Find("AttackInfo").gameObject.activeSelf);
            Command("reveal", "right");
            Assert.True(grunt.transform.Find("AttackInfo").gameObject.activeSelf);
            InputSystem.actions.FindAction("Aim").SetValue(new Vector2(0.1f, 0));   // the stick let go, short of its rest
            Engine.Frames(3);
            Assert.False(grunt.transform.Find("AttackInfo").gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
