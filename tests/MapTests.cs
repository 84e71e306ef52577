// Tests of the tile map: MapManager, MapEntity, MapTile, Hole, AStarPathfinding and the
// grid helpers, each on a small level scene built in code the way the host's scene builders do.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Array2DEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Putting the class in the "Engine" collection makes xUnit run these tests one after another
    /// with the other classes in that collection, not in parallel; each test resets and rebuilds
    /// the static Engine before using it.
    /// </summary>
    [Collection("Engine")]
    public class MapTests : EngineTest
    {
        // ---- scene building ----

        static void SetField(object target, string name, object value)
        {
            // GetField with NonPublic finds only fields declared on the exact type it is asked
            // about. The loop therefore climbs the base types until a field of that name turns up
            // or the chain runs out.
            FieldInfo field = null;
            for (System.Type t = target.GetType(); t != null && field == null; t = t.BaseType)
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A renamed or misspelled field fails here with a clear assertion, rather than as a
            // null reference on SetValue.
            Assert.NotNull(field);
            field.SetValue(target, value);
        }

        /// <summary>A map covering origin .. origin + size - 1.</summary>
        static MapManager Map(Vector3Int origin, Vector3Int size)
        {
            // Origin and size are written by reflection after the component is added. The tile
            // grid itself is only laid out when a test calls InitMap once the scene is built.
            var map = new GameObject("Map").AddComponent<MapManager>();
            SetField(map, "mapOrigin", origin);
            SetField(map, "mapSize", size);
            return map;
        }

        /// <summary>
        /// solid defaults to true and type to Default, so a bare call gives a blocking, ordinary
        /// entity.
        /// </summary>
        static MapEntity Entity(string name, Vector3Int pos, bool solid = true,
            MapEntity.EntityTypes type = MapEntity.EntityTypes.Default)
        {
            var go = new GameObject(name);
            // The position is set before the component is added, so the entity already stands on
            // its tile when MapEntity arrives.
            go.transform.position = pos;
            var entity = go.AddComponent<MapEntity>();
            SetField(entity, "isSolid", solid);
            entity.entityType = type;
            return entity;
        }

        /// <summary>
        /// Putting the position in the name gives every block a distinct name.
        /// </summary>
        static MapEntity Block(Vector3Int pos) => Entity("Block " + pos, pos);

        /// <summary>Floor blocks at height 0 for x in 0..w-1, z in 0..d-1, except the gaps.</summary>
        static void Floor(int w, int d, params Vector3Int[] gaps)
        {
            // Floor(5, 3, V(2, 0, 1)) places 15 - 1 = 14 blocks, leaving the tile above the gap
            // without ground.
            for (int x = 0; x < w; x++)
                for (int z = 0; z < d; z++)
                {
                    var pos = new Vector3Int(x, 0, z);
                    if (!gaps.Contains(pos)) Block(pos);
                }
        }

        static Vector3Int V(int x, int y, int z) => new Vector3Int(x, y, z);

        // ---- solid, grounded, walkable, outside ----

        [Fact]
        public void BlocksStairsAndAGapGiveSolidGroundedAndWalkable()
        {
            // Each test starts from a reset engine. The map is captured out of the Build lambda so
            // it can be used after the scene exists.
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(5, 4, 3));
                // The gap at (2, 0, 1) leaves (2, 1, 1) above it free but without ground.
                Floor(5, 3, V(2, 0, 1));
                Block(V(1, 1, 0));                                   // a wall on the floor
                var stairs = Entity("Stairs", V(4, 2, 2), solid: false);
                stairs.gameObject.AddComponent<Stairs>();            // stairs carry without ground below
                // The blocker is not solid, so it must close a tile to enemies through its type
                // alone.
                Entity("Blocker", V(0, 1, 2), solid: false, type: MapEntity.EntityTypes.EnemyBlocker);
            });
            // InitMap runs only after Build, so every entity created in the lambda is already
            // there when the map registers its tiles.
            map.InitMap();

            Assert.True(map.IsSolid(V(1, 1, 0)));
            Assert.False(map.IsWalkable(V(1, 1, 0)));

            // (0, 1, 0) stands on the floor block (0, 0, 0), so it passes all three checks.
            Assert.True(map.IsGrounded(V(0, 1, 0)));
            Assert.True(map.IsWalkable(V(0, 1, 0)));
            Assert.True(map.IsWalkableForWalkingEnemy(V(0, 1, 0)));

            // Over the gap: free but not grounded, so no enemy on foot may go there.
            Assert.False(map.IsSolid(V(2, 1, 1)));
            Assert.False(map.IsGrounded(V(2, 1, 1)));
            Assert.True(map.IsWalkable(V(2, 1, 1)));
            Assert.False(map.IsWalkableForWalkingEnemy(V(2, 1, 1)));

            // (4, 2, 2) counts as grounded through the stairs on it, though (4, 1, 2) below is
            // empty. The neighbour (4, 2, 1), with the same empty tile below and no stairs, does
            // not.
            Assert.True(map.IsGrounded(V(4, 2, 2)));
            Assert.False(map.IsGrounded(V(4, 2, 1)));
            Assert.True(map.IsWalkable(V(4, 2, 2)));

            // An enemy blocker is walkable for the player but closed to enemies.
            Assert.True(map.BlockedForEnemies(V(0, 1, 2)));
            Assert.True(map.IsWalkable(V(0, 1, 2)));
            Assert.False(map.IsWalkableForWalkingEnemy(V(0, 1, 2)));

            // Size (5, 4, 3) makes (4, 3, 2) the last cell inside; x = 5 and z = -1 are each one
            // step past an edge.
            Assert.False(map.IsOutside(V(4, 3, 2)));
            Assert.True(map.IsOutside(V(5, 1, 0)));
            Assert.True(map.IsOutside(V(0, 1, -1)));
            // The Vector3 overload treats y = 4 as past the top. A fractional point near (0, 1, 0)
            // still lies on the map.
            Assert.True(map.IsOutside(new Vector3(0f, 4f, 0f)));
            Assert.False(map.IsOutside(new Vector3(0.2f, 1f, 0.1f)));
            // Off the map, GetTile and GetEntities return null rather than an empty result.
            Assert.False(map.IsWalkable(V(5, 1, 0)));
            Assert.Null(map.GetTile(V(5, 1, 0)));
            Assert.Null(map.GetEntities(V(5, 1, 0)));
        }

        /// <summary>
        /// A change to an entity's solidity or active state after InitMap shows up in the map's
        /// answers without a second InitMap.
        /// </summary>
        [Fact]
        public void AnEntityThatStopsBeingSolidNoLongerBlocksOrCarries()
        {
            Engine.Reset();
            MapManager map = null;
            MapEntity door = null, hidden = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(3, 3, 1));
                Floor(3, 1);
                door = Entity("Door", V(1, 1, 0));
                hidden = Entity("Hidden", V(2, 1, 0));
                // The hidden block is switched off before InitMap, so it is registered while
                // inactive.
                hidden.gameObject.SetActive(false);
            });
            map.InitMap();

            Assert.True(map.IsSolid(V(1, 1, 0)));
            // The solid door at (1, 1, 0) is what grounds the tile above it; once it is no longer
            // solid, that ground goes too.
            Assert.True(map.IsGrounded(V(1, 2, 0)));
            door.SetSolid(false);
            Assert.False(map.IsSolid(V(1, 1, 0)));
            Assert.False(map.IsGrounded(V(1, 2, 0)));

            // Inactive objects are registered but count only once switched on.
            Assert.False(map.IsSolid(V(2, 1, 0)));
            hidden.gameObject.SetActive(true);
            Assert.True(map.IsSolid(V(2, 1, 0)));
        }

        // ---- registering, moving, finding and removing entities ----

        [Fact]
        public void EntitiesAreRegisteredMovedFoundAndRemoved()
        {
            Engine.Reset();
            MapManager map = null;
            MapEntity enemy = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(4, 3, 4));
                Floor(4, 4);
                enemy = Entity("Enemy", V(1, 1, 1));
            });
            map.InitMap();

            // Two calls for the same position give the very same tile object, which reports its
            // own position.
            MapTile tile = map.GetTile(V(1, 1, 1));
            Assert.Same(tile, map.GetTile(V(1, 1, 1)));
            Assert.Equal(V(1, 1, 1), tile.TilePos);
            Assert.Contains(enemy, map.GetEntities(V(1, 1, 1)));
            Assert.Contains(enemy, tile.GetEntities());
            Assert.Equal(V(1, 1, 1), enemy.GetTilePos());

            // MoveEntity shifts the registration from (1, 1, 1) to (2, 1, 3). The old tile loses
            // both the entity and its solidity.
            map.MoveEntity(enemy, V(2, 1, 3));
            Assert.Empty(map.GetEntities(V(1, 1, 1)));
            Assert.False(map.IsSolid(V(1, 1, 1)));
            Assert.Equal(new[] { enemy }, map.GetEntitiesOnTile(V(2, 1, 3)));
            Assert.True(map.IsSolid(V(2, 1, 3)));
            Assert.Equal(V(2, 1, 3), enemy.GetTilePos());
            Assert.Equal(new Vector3(1, 1, 1), enemy.transform.position);   // the map does not move the transform

            // Extents (1, 0, 1) around (2, 1, 2) cover x 1..3 and z 1..3 at y 1: 3 × 3 = 9 tiles,
            // which include the enemy's tile (2, 1, 3).
            List<Vector3Int> area = map.GetArea(V(2, 1, 2), V(1, 0, 1));
            Assert.Equal(9, area.Count);
            Assert.Contains(enemy, map.GetAllEntitiesInArea(area));
            // The area around (0, 1, 0) reaches at most x 1 and z 1, so it misses (2, 1, 3).
            Assert.DoesNotContain(enemy, map.GetAllEntitiesInArea(map.GetArea(V(0, 1, 0), V(1, 0, 1))));

            // After removal the tile is empty and no longer solid; AddEntityToMap below registers
            // the same object again at a new tile.
            map.RemoveEntity(enemy);
            Assert.Empty(map.GetEntities(V(2, 1, 3)));
            Assert.False(map.IsSolid(V(2, 1, 3)));
            Assert.DoesNotContain(enemy, map.GetAllEntitiesInArea(area));

            // Put back (as a respawn does) it is found again.
            map.AddEntityToMap(enemy, V(3, 1, 3));
            Assert.Contains(enemy, map.GetEntities(V(3, 1, 3)));
        }

        /// <summary>
        /// A map with no entities at all is enough to check how areas are clipped to its bounds.
        /// </summary>
        [Fact]
        public void AreaStaysOnTheMap()
        {
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() => { map = Map(V(0, 0, 0), V(3, 2, 3)); });
            map.InitMap();

            // Around the corner (0, 1, 0), the nine positions of extents (1, 0, 1) shrink to the
            // four with x and z in 0..1.
            List<Vector3Int> area = map.GetArea(V(0, 1, 0), V(1, 0, 1));
            Assert.Equal(4, area.Count);
            Assert.All(area, p => Assert.False(map.IsOutside(p)));
            // A range of 5 reaches well past a 3 × 2 × 3 map, yet every position returned lies on
            // it.
            Assert.All(map.GetTilePositionsInRange(V(0, 0, 0), 5), p => Assert.False(map.IsOutside(p)));
        }

        // ---- the player ----

        [Fact]
        public void PlayerTileDistanceDirectionAndSight()
        {
            Engine.Reset();
            MapManager map = null;
            MapEntity player = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(5, 3, 5));
                Floor(5, 5);
                player = Entity("Player", V(2, 1, 0), type: MapEntity.EntityTypes.Player);
                Block(V(4, 1, 2));
            });
            // The player is set before InitMap, and the player queries below read the map's
            // registration.
            map.SetPlayer(player);
            map.InitMap();

            Assert.Same(player, map.GetPlayer());
            Assert.Equal(V(2, 1, 0), map.GetCurrentPlayerPos());
            // The player is three tiles along z from (2, 1, 3). The last argument compares to
            // three decimal places.
            Assert.Equal(3f, map.DistanceToPlayer(V(2, 1, 3)), 3);
            // The direction is the player's position minus the given one and is not normalised:
            // (2, 1, 0) - (2, 1, 3) = (0, 0, -3), and (2, 1, 0) - (4, 1, 0) = (-2, 0, 0).
            Assert.Equal(new Vector3(0, 0, -3), map.DirectionToPlayer(V(2, 1, 3)));
            Assert.Equal(new Vector3(-2, 0, 0), map.DirectionToPlayer(V(4, 1, 0)));

            // From (2, 1, 4), back (-z) reaches the player four tiles away. Forward points away
            // from it, and a range of 3 stops one tile short.
            Assert.True(map.CanSeePlayerInDirection(V(2, 1, 4), Vector3Int.back, 10));
            Assert.False(map.CanSeePlayerInDirection(V(2, 1, 4), Vector3Int.forward, 10));
            Assert.False(map.CanSeePlayerInDirection(V(2, 1, 4), Vector3Int.back, 3));   // too far

            // The player walks behind the block: sight along x is cut.
            map.MoveEntity(player, V(2, 1, 2));
            // The current player position follows MoveEntity, even though, as the previous test
            // shows, the transform stays where it was.
            Assert.Equal(V(2, 1, 2), map.GetCurrentPlayerPos());
            // From (0, 1, 2) looking right, the player at (2, 1, 2) is reached two tiles on,
            // before the block at (4, 1, 2).
            Assert.True(map.CanSeePlayerInDirection(V(0, 1, 2), Vector3Int.right, 10));
        }

        [Fact]
        public void ABlockBetweenCutsTheSightToThePlayer()
        {
            // With the player at x 0 and the block at x 3, looking left from x 2 reaches the
            // player directly. From x 5 the look passes x 4 and hits the block at x 3 first.
            Engine.Reset();
            MapManager map = null;
            MapEntity player = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(6, 3, 1));
                Floor(6, 1);
                player = Entity("Player", V(0, 1, 0), type: MapEntity.EntityTypes.Player);
                Block(V(3, 1, 0));
            });
            map.SetPlayer(player);
            map.InitMap();

            Assert.True(map.CanSeePlayerInDirection(V(2, 1, 0), Vector3Int.left, 10));
            Assert.False(map.CanSeePlayerInDirection(V(5, 1, 0), Vector3Int.left, 10));
        }

        // ---- random free positions ----

        [Fact]
        public void RandomFreePositionsAreNeverSolidNorOffTheMap()
        {
            Engine.Reset();
            MapManager map = null;
            MapEntity player = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(4, 3, 4));
                // The gaps leave (1, 1, 1) and (3, 1, 0) without ground, and the two blocks make
                // (2, 1, 2) and (0, 1, 3) solid. A valid result must avoid all four, as well as
                // the player's tile.
                Floor(4, 4, V(1, 0, 1), V(3, 0, 0));
                Block(V(2, 1, 2));
                Block(V(0, 1, 3));
                player = Entity("Player", V(2, 1, 1), type: MapEntity.EntityTypes.Player);
            });
            map.SetPlayer(player);
            map.InitMap();

            var seen = new HashSet<Vector3Int>();
            // The positions are random, so each of 300 rounds checks one result from each variant
            // against every rule.
            for (int i = 0; i < 300; i++)
            {
                foreach (Vector3Int pos in new[] {
                    map.GetRandomFreePosAround(V(1, 1, 1), V(5, 1, 5)),
                    map.GetRandomFreePosAroundPlayer(V(5, 1, 5)) })
                {
                    // Zero is the result when nothing is free, as the next test shows, so it must
                    // not come back on a map with free tiles.
                    Assert.NotEqual(Vector3Int.zero, pos);
                    Assert.False(map.IsOutside(pos), pos + " is off the map");
                    Assert.False(map.IsSolid(pos), pos + " is solid");
                    Assert.True(map.IsGrounded(pos), pos + " has no ground");
                    seen.Add(pos);
                }
            }
            // More than three distinct positions across the 600 results show that the choice
            // varies rather than repeating one tile.
            Assert.True(seen.Count > 3);
        }

        [Fact]
        public void NoFreePositionGivesZero()
        {
            // Every grounded tile at y 1 holds a block except the centre (1, 1, 1); with that
            // layout the test expects zero back.
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(3, 2, 3));
                Floor(3, 3);
                for (int x = 0; x < 3; x++)
                    for (int z = 0; z < 3; z++)
                        if (x != 1 || z != 1) Block(V(x, 1, z));
            });
            map.InitMap();

            Assert.Equal(Vector3Int.zero, map.GetRandomFreePosAround(V(1, 1, 1), V(2, 1, 2)));
        }

        // ---- A* ----

        static readonly List<Vector3Int> FourWays = new List<Vector3Int> { Vector3Int.forward, Vector3Int.right, Vector3Int.back, Vector3Int.left };

        /// <summary>
        /// A wall along x = 2 for z 0..3 forces the only detour through z = 4.
        /// </summary>
        [Fact]
        public void PathGoesAroundAWallFirstStepFirst()
        {
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(5, 3, 5));
                Floor(5, 5);
                for (int z = 0; z < 4; z++) Block(V(2, 1, z));      // wall with an opening at z = 4
            });
            map.InitMap();

            Vector3Int start = V(0, 1, 0), target = V(4, 1, 0);
            // The extents (10, 2, 10) bound the search, false keeps the target in the path, and
            // FourWays limits moves to the four flat neighbours.
            Vector3Int[] path = AStarPathfinding.FindPath(start, target, V(10, 2, 10), map, false, FourWays);

            Assert.NotNull(path);
            Assert.Equal(12, path.Length);                           // 4 up, 4 across, 4 down
            // The path leaves out the start tile and ends on the target.
            Assert.DoesNotContain(start, path);
            Assert.Equal(target, path[path.Length - 1]);
            Vector3Int prev = start;
            foreach (Vector3Int step in path)
            {
                // A squared length of 1 means each step moves exactly one tile along a single
                // axis.
                Assert.Equal(1, (step - prev).sqrMagnitude);
                // The target is exempt from the walkable check, since a target may be occupied, as
                // a later test shows.
                Assert.True(step == target || map.IsWalkableForWalkingEnemy(step), step + " is not walkable");
                prev = step;
            }

            // Without the target the path stops on the tile before it.
            Vector3Int[] toBefore = AStarPathfinding.FindPath(start, target, V(10, 2, 10), map, true, FourWays);
            Assert.Equal(path.Take(11), toBefore);

            // A search radius too small to get round the wall finds nothing.
            Assert.Null(AStarPathfinding.FindPath(start, target, V(4, 2, 3), map, false, FourWays));
            // No path comes back as null, while a start equal to the target gives an empty array.
            Assert.Empty(AStarPathfinding.FindPath(start, start, V(10, 2, 10), map, false, FourWays));
        }

        [Fact]
        public void NoPathIntoAClosedRoom()
        {
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(5, 3, 5));
                Floor(5, 5);
                // The eight blocks ring (3, 1, 2) on all four sides, so FourWays has no way in.
                foreach (var p in new[] { V(2, 1, 1), V(3, 1, 1), V(4, 1, 1), V(2, 1, 2), V(4, 1, 2), V(2, 1, 3), V(3, 1, 3), V(4, 1, 3) })
                    Block(p);
            });
            map.InitMap();

            Assert.Null(AStarPathfinding.FindPath(V(0, 1, 0), V(3, 1, 2), V(10, 2, 10), map, false, FourWays));
        }

        [Fact]
        public void PathReachesAnOccupiedTargetButNeverCrossesAGap()
        {
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(5, 3, 1));
                Floor(5, 1, V(2, 0, 0));
                // The player is solid by default and stands on the target tile (1, 1, 0).
                Entity("Player", V(1, 1, 0), type: MapEntity.EntityTypes.Player);
            });
            map.InitMap();

            // Although the player on (1, 1, 0) is solid, a path to that tile is the single step
            // onto it.
            Assert.Equal(new[] { V(1, 1, 0) }, AStarPathfinding.FindPath(V(0, 1, 0), V(1, 1, 0), V(10, 2, 10), map, false, FourWays));
            // From (4, 1, 0), any route to x 1 must pass (2, 1, 0), whose floor is missing, so no
            // path exists.
            Assert.Null(AStarPathfinding.FindPath(V(4, 1, 0), V(1, 1, 0), V(10, 2, 10), map, false, FourWays));
        }

        // ---- holes ----

        [Fact]
        public void AHoleTakesTheGroundAway()
        {
            Engine.Reset();
            MapManager map = null;
            Engine.Build(() =>
            {
                map = Map(V(0, 0, 0), V(3, 3, 3));
                // The Hole component is created in the scene, and the test reaches it afterwards
                // through Hole.instance.
                new GameObject("Hole").AddComponent<Hole>();
                Floor(3, 3);
            });
            map.InitMap();

            Assert.True(map.IsGrounded(V(1, 1, 1)));
            // A hole placed on the free tile (1, 1, 1) takes its ground away, though the floor
            // block below stays.
            Hole.instance.PlaceHole(V(1, 1, 1));
            Assert.False(map.IsGrounded(V(1, 1, 1)));

            // A hole in a floor block (as the hole drink places it) drops the tile above.
            Assert.True(map.IsGrounded(V(0, 1, 1)));
            // A hole on the floor block (0, 0, 1) ungrounds the tile above it, (0, 1, 1). The
            // neighbour (0, 1, 0) keeps its ground.
            Hole.instance.PlaceHole(V(0, 0, 1));
            Assert.False(map.IsGrounded(V(0, 1, 1)));
            Assert.True(map.IsGrounded(V(0, 1, 0)));
            Assert.False(map.IsWalkableForWalkingEnemy(V(0, 1, 1)));
        }

        // ---- helpers ----

        [Fact]
        public void PatternCellsBecomeOffsetsFromTheCentre()
        {
            // The middle cell of the 3 × 3 pattern is the centre. The expected offsets show the
            // top row mapping to z -1 and the right column to x +1, so the top-right x gives (1,
            // 0, -1).
            var pattern = Array2DBool.FromRows(
                "..x",
                ".x.",
                "...");
            List<Vector3Int> dirs = pattern.BoolArrayToVector3IntDir();
            Assert.Equal(2, dirs.Count);
            Assert.Contains(Vector3Int.zero, dirs);
            Assert.Contains(V(1, 0, -1), dirs);
        }

        [Fact]
        public void DirectionsSnapToTheGrid()
        {
            // GetCardinalDirection ignores y and keeps the larger of x and z, so (2, 5, -1) gives
            // right, and a pure up vector gives zero.
            Assert.Equal(Vector3Int.right, VectorHelper.GetCardinalDirection(new Vector3(2f, 5f, -1f)));
            Assert.Equal(Vector3Int.back, VectorHelper.GetCardinalDirection(new Vector3(0.5f, 0f, -3f)));
            Assert.Equal(Vector3Int.zero, VectorHelper.GetCardinalDirection(Vector3.up));
            // GetOneDir3 does weigh y, so (0.1, 2, -1) gives up.
            Assert.Equal(Vector3Int.up, VectorHelper.GetOneDir3(new Vector3(0.1f, 2f, -1f)));
            Assert.Equal(Vector3Int.zero, VectorHelper.GetOneDir3(Vector3.zero));
            Assert.Equal(Vector3Int.left, VectorHelper.Get90DegreeDirection(new Vector3(-3f, 0f, 1f)));
            // Each axis goes to the nearest integer: 0.6 → 1, 0.2 → 0, -2.4 → -2.
            Assert.Equal(V(1, 0, -2), new Vector3(0.6f, 0.2f, -2.4f).ToVector3Int());
            // In both expected results x and z are limited to magnitude 1. GetClampedDir keeps y
            // at 0.2, while GetIntDir drops it to 0.
            Assert.Equal(new Vector3(1, 0, -1), MathHelper.GetIntDir(new Vector3(3, 0.2f, -5), Vector3.zero));
            Assert.Equal(new Vector3(1, 0.2f, -1), MathHelper.GetClampedDir(new Vector3(3, 0.2f, -5), Vector3.zero));
        }
    }
}
