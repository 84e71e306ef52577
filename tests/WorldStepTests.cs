// Tests of the player's turn and the world step: PlayerManager, PlayerMovementTileBased,
// DriverLinearv02, DrivenBullet with BulletHitBehaviour/HitEffects, MovingPLF/DrivenMovingGrp and the player's
// fall, each on a small level built in code the way the host's level builder does.
using System;
using System.Collections;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    /// <summary>A Driven that only counts what the driver calls on it.</summary>
    public class ProbeDriven : Driven
    {
        /// <summary>
        /// Counters for each driver callback. PrallelProgress also calls OnStepEnd, so ends counts
        /// both paths and parallels tells them apart: an active probe reading (starts 1, progresses
        /// 1, ends 1, parallels 0) after one world step was driven through Progress, not
        /// PrallelProgress.
        /// </summary>
        public int starts, progresses, parallels, ends;
        public override void OnStepStart() => starts++;
        public override void OnStepEnd() => ends++;
        /// <summary>
        /// Ignores skippCondition, counts the call and yields once, so a coroutine runner waiting
        /// on it resumes after one frame.
        /// </summary>
        public override IEnumerator Progress(Func<bool> skippCondition)
        {
            progresses++;
            yield return null;
        }
        /// <summary>
        /// Ends the step itself by calling OnStepEnd, so one call raises both parallels and ends.
        /// </summary>
        public override IEnumerator PrallelProgress(Func<bool> skippCondition)
        {
            parallels++;
            OnStepEnd();
            yield return null;
        }
    }

    /// <summary>A Driven with a map entity that walks one tile a step (an enemy stepping as the driver steps it).</summary>
    public class WalkingProbe : Driven
    {
        /// <summary>
        /// Tile offset added to the entity's tile at each step start; the piercing-bullet test uses
        /// (-1,0,0) so the walker comes one tile left per world step.
        /// </summary>
        public Vector3Int dir;
        /// <summary>
        /// Moves the entity on the map, then copies its tile position to the transform so the map
        /// and the scene agree within the same callback.
        /// </summary>
        public override void OnStepStart()
        {
            MapEntity entity = GetComponent<MapEntity>();
            MapManager.instance.MoveEntity(entity, entity.GetTilePos() + dir);
            transform.position = entity.GetTilePos();
        }
        public override void OnStepEnd() { }
    }

    /// <summary>
    /// Shares the "Engine" collection with the level tests; the fixture also disables test
    /// parallelization for the whole assembly, because every test resets and rebuilds the engine's
    /// static state.
    /// </summary>
    [Collection("Engine")]
    public class WorldStepTests : EngineTest
    {
        /// <summary>
        /// Shorthand for tile coordinates, used for positions and move directions alike.
        /// </summary>
        static Vector3Int V(int x, int y, int z) => new Vector3Int(x, y, z);

        // ---- the level, as the host's level builder makes it ----

        GameEventManager events;
        /// <summary>
        /// These fields are assigned inside the Engine.Build callback in BuildLevel, so they are
        /// only usable after BuildLevel returns.
        /// </summary>
        MapManager map;
        DriverLinearv02 driver;
        GameObject player;
        MapEntity playerEntity;
        /// <summary>
        /// Bullet pools handed to the driver in BuildLevel; a test's extra action adds its bullets
        /// here before registration happens.
        /// </summary>
        readonly List<DrivenBullet> playerBullets = new List<DrivenBullet>();
        readonly List<DrivenBullet> enemyBullets = new List<DrivenBullet>();
        /// <summary>
        /// Raised by the OnPlayerMadeStep and OnWorldFinished handlers; tests compare them to see
        /// whether a move took a turn and whether the world stepped.
        /// </summary>
        int playerSteps, worldSteps;

        /// <summary>
        /// Returns the MapEntity with its isSolid field set, solid by default. For a child of a
        /// parent the world position is assigned again after creation, so pos is always a world
        /// tile even under a platform placed elsewhere.
        /// </summary>
        static MapEntity Entity(string name, Vector3Int pos, bool solid = true, Transform parent = null)
        {
            GameObject go = SceneKit.Make(name, parent, pos);
            if (parent != null) go.transform.position = pos;
            return go.AddComponent<MapEntity>().Set("isSolid", solid);
        }

        /// <summary>
        /// Lays floor tiles at y 0 over inclusive x and z ranges, skipping any tile listed in gaps;
        /// Floor(0, 4, 0, 0, V(3,0,0)) makes floor at x 0, 1, 2 and 4.
        /// </summary>
        static void Floor(int fromX, int toX, int fromZ, int toZ, params Vector3Int[] gaps)
        {
            for (int x = fromX; x <= toX; x++)
                for (int z = fromZ; z <= toZ; z++)
                    if (Array.IndexOf(gaps, V(x, 0, z)) < 0) Entity("Floor", V(x, 0, z));
        }

        /// <summary>
        /// Camera, event hub, state machine, map (x -1..10, y -1..3, z -1..10), attack zones, the player at
        /// playerStart and the driver; the scene content comes from extra. Then, as GameManager does: map
        /// InitMap with the player set, bullets registered (the pool's part), driver.Init.
        /// </summary>
        void BuildLevel(Vector3Int playerStart, Action extra)
        {
            // The extra action runs inside the same Build callback, so the test's content exists
            // alongside the managers before the map is initialised.
            Engine.Build(() =>
            {
                SceneKit.Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
                events = SceneKit.Make("GameEventManager").AddComponent<GameEventManager>();
                SceneKit.Make("StateManager").AddComponent<StateManager>();
                // Origin (-1,-1,-1) with size (12,5,12) gives x and z -1..10 and y -1..3; a tile
                // at x 11 is off the map, which the bullet-leaving test relies on.
                map = SceneKit.Make("Map").AddComponent<MapManager>()
                    .Set("mapOrigin", V(-1, -1, -1))
                    .Set("mapSize", V(12, 5, 12));
                SceneKit.Make("AttackZoneManager").AddComponent<AttackZoneManager>();

                // Tagged and typed as the player; its InputUpdate reads InputSystem.actions, which
                // is what InputSystem.SetValue and InputSystem.Press in the tests drive.
                player = SceneKit.Make("Player", null, playerStart);
                player.tag = "Player";
                playerEntity = player.AddComponent<MapEntity>();
                playerEntity.entityType = MapEntity.EntityTypes.Player;
                // Kinematic, so physics does not move the player; the tile movement places it.
                player.AddComponent<Rigidbody>().isKinematic = true;
                player.AddComponent<InputUpdate>().Set("inputActions", InputSystem.actions);
                UpgradeStorage upgradeStorage = player.AddComponent<UpgradeStorage>();
                player.AddComponent<UpgradeObserver>().Set("upgradeStorage", upgradeStorage);
                // Movement gets the same MapEntity that is later given to the map as its player.
                player.AddComponent<PlayerMovementTileBased>().Set("myEntity", playerEntity);
                player.AddComponent<PlayerManager>();

                driver = SceneKit.Make("Driver").AddComponent<DriverLinearv02>();
                extra();
            });

            // Subscribed after Build, since events is only assigned inside the callback.
            events.OnPlayerMadeStep += () => playerSteps++;
            events.OnWorldFinished += () => worldSteps++;

            // The map learns its player before InitMap, and both bullet pools are registered
            // before driver.Init; one Engine.Frame then runs before any test input.
            map.SetPlayer(playerEntity);
            map.InitMap();
            driver.RegisterPlayerBullets(playerBullets);
            driver.RegisterEnemyBullets(enemyBullets);
            driver.Init(new List<PlayerManager> { player.GetComponent<PlayerManager>() });
            Engine.Frame();
        }

        /// <summary>Move input for one frame: x right, y forward (+z).</summary>
        static void Move(int x, int y) => InputSystem.SetValue("Move", new Vector2(x, y));

        /// <summary>One move input, then frames until the world step it starts has finished.</summary>
        void StepAndWaitForWorld(int x, int y)
        {
            // The count is read before the input, so only a world step finishing after this move
            // satisfies the wait; 600 frames is the limit before the assert fails.
            int before = worldSteps;
            Move(x, y);
            Assert.True(Engine.RunUntil(() => worldSteps > before, 600), "the world did not step");
        }

        /// <summary>
        /// The visuals child starts inactive; the enemy-bullet test checks that Init turns it on
        /// and that removal turns it off again.
        /// </summary>
        static DrivenBullet MakeBullet(string name, BulletHitBehaviour hitBehaviour)
        {
            GameObject go = SceneKit.Make(name);
            GameObject visuals = SceneKit.Make(name + "Visuals", go.transform);
            visuals.SetActive(false);
            return go.AddComponent<DrivenBullet>()
                .Set("hitBehaviours", new[] { hitBehaviour })
                .Set("meshes", new GameObject[0])
                .Set("visuals", visuals);
        }

        /// <summary>
        /// Every hit category defaults to an empty array, so any case a test does not set has no
        /// effects; only bulletHitSolid and hitGeneral can be filled here.
        /// </summary>
        static BulletHitBehaviour HitBehaviour(HitEffect[] solid = null, HitEffect[] general = null)
        {
            var none = new HitEffect[0];
            return ScriptableObject.CreateInstance<BulletHitBehaviour>()
                .Set("enemyHitEnemy", none)
                .Set("enemyHitPlayer", none)
                .Set("playerHitEnemy", none)
                .Set("bulletHitSolid", solid ?? none)
                .Set("hitGeneral", general ?? none);
        }

        /// <summary>
        /// Reads the bullet's visuals field back through the helper's Get, the counterpart of the
        /// Set used in MakeBullet.
        /// </summary>
        static GameObject Visuals(DrivenBullet bullet) => (GameObject)bullet.Get("visuals");

        // ---- one tile per move, blocked by solid tiles, one world step per finished step ----

        [Fact]
        public void EachStepMovesOneTileAndAdvancesTheWorldOnce()
        {
            // One active probe and one with isActive false, which the driver must skip.
            ProbeDriven near = null, inactive = null;
            BuildLevel(V(1, 1, 1), () =>
            {
                Floor(0, 5, 0, 3);
                near = SceneKit.Make("Near", null, V(3, 1, 3)).AddComponent<ProbeDriven>();
                inactive = SceneKit.Make("Inactive", null, V(4, 1, 3)).AddComponent<ProbeDriven>();
                inactive.isActive = false;
            });

            // After one step the active probe shows (1,1,1,0), and every counter of the inactive
            // one stays 0.
            StepAndWaitForWorld(1, 0);
            Assert.Equal(V(2, 1, 1), playerEntity.GetTilePos());
            Assert.Equal(new Vector3(2, 1, 1), player.transform.position);
            Assert.Equal((1, 1), (playerSteps, worldSteps));
            Assert.Equal((1, 1, 1, 0), (near.starts, near.progresses, near.ends, near.parallels));
            Assert.Equal(0, inactive.starts + inactive.progresses + inactive.ends + inactive.parallels);

            StepAndWaitForWorld(0, 1);
            Assert.Equal(V(2, 1, 2), playerEntity.GetTilePos());
            Assert.Equal((2, 2), (playerSteps, worldSteps));
            Assert.Equal((2, 2, 2), (near.starts, near.progresses, near.ends));

            // No input: the player's turn stays open and the world waits.
            Engine.RunSeconds(1f);
            // A second of frames with no input leaves both counts at 2: the world only steps after
            // a player step.
            Assert.Equal((2, 2), (playerSteps, worldSteps));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ASolidTileBlocksTheStepAndTheWorldWaitsForAMove()
        {
            BuildLevel(V(1, 1, 1), () =>
            {
                Floor(0, 4, 0, 2);
                // Solid wall directly right of the start tile (1,1,1).
                Entity("Wall", V(2, 1, 1));
                Entity("Crate", V(1, 1, 0), solid: false);   // not solid: can be walked onto
            });

            // The blocked move is tried for a full second; neither counter rises, so a refused
            // move uses no turn.
            Move(1, 0);
            Engine.RunSeconds(1f);
            Assert.Equal(V(1, 1, 1), playerEntity.GetTilePos());
            Assert.Equal((0, 0), (playerSteps, worldSteps));

            // The turn is still open: a free step is taken.
            StepAndWaitForWorld(0, -1);
            // The non-solid crate's tile was entered, and the two counts rise together.
            Assert.Equal(V(1, 1, 0), playerEntity.GetTilePos());
            Assert.Equal((1, 1), (playerSteps, worldSteps));
            Assert.Empty(Engine.Exceptions);
        }

        // ---- bullets fly one tile per world step and are removed when they hit ----

        [Fact]
        public void AnEnemyBulletFliesOneTilePerWorldStepAndIsRemovedAtTheWall()
        {
            DrivenBullet bullet = null;
            int removed = 0;
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 8, 0, 2);
                Entity("Wall", V(6, 1, 2));
                // The only effect is removal on a solid hit, so the wall ends the flight.
                bullet = MakeBullet("EnemyBullet", HitBehaviour(solid: new HitEffect[] { ScriptableObject.CreateInstance<HitFX_RemoveBullet>() }));
                enemyBullets.Add(bullet);
            });
            events.OnBulletRemoved += go => removed++;
            // Moves +x from (1,1,2) at speed 1; the bool is true for the enemy bullets and false
            // for the player bullets in these tests.
            bullet.Init(V(1, 0, 0), V(1, 1, 2), true, "Shooter", new BulletStats { speed = 1, damage = 1 });
            Assert.True(Visuals(bullet).activeSelf);

            // After world step n the bullet is at x = 1 + n, so x 2 to 5 over four steps; the
            // fifth step reaches the wall at x 6.
            for (int step = 1; step <= 4; step++)
            {
                StepAndWaitForWorld(1, 0);
                Assert.True(bullet.GetIsActive());
                Assert.Equal(new Vector3(1 + step, 1, 2), bullet.transform.position);
            }

            StepAndWaitForWorld(1, 0);
            Assert.False(bullet.GetIsActive());
            Assert.False(Visuals(bullet).activeSelf);
            Assert.Equal(1, removed);

            // A removed bullet stays where it hit.
            StepAndWaitForWorld(0, 1);
            // The removed bullet is no longer moved by later steps and keeps the wall tile's
            // position.
            Assert.Equal(new Vector3(6, 1, 2), bullet.transform.position);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APlayerBulletHitsWhatItFliesIntoAndWhatStepsOntoItOnceEach()
        {
            // The first bullet damages and then removes itself; the piercing one only damages, so
            // it flies on after a hit.
            DrivenBullet first = null, piercing = null;
            DamageHandlerGeneral barrel = null, walker = null;
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 6, 0, 5);
                first = MakeBullet("PlayerBullet", HitBehaviour(general: new HitEffect[]
                {
                    ScriptableObject.CreateInstance<HitFX_RemoveBulletDamage>(),
                    ScriptableObject.CreateInstance<HitFX_RemoveBullet>(),
                }));
                piercing = MakeBullet("PiercingBullet", HitBehaviour(general: new HitEffect[]
                {
                    ScriptableObject.CreateInstance<HitFX_RemoveBulletDamage>(),
                }));
                playerBullets.Add(first);
                playerBullets.Add(piercing);

                // A non-solid entity without a damage handler is flown through.
                Entity("Coin", V(0, 1, 1), solid: false);
                // Non-solid, yet it has a damage handler, so the first bullet hits it; its health
                // starts at 100.
                barrel = Entity("Barrel", V(0, 1, 2), solid: false).gameObject.AddComponent<DamageHandlerGeneral>();

                // A walker comes towards the piercing bullet one tile a step.
                MapEntity walkerEntity = Entity("Walker", V(4, 1, 4));
                walker = walkerEntity.gameObject.AddComponent<DamageHandlerGeneral>();
                walkerEntity.gameObject.AddComponent<WalkingProbe>().dir = V(-1, 0, 0);
            });

            // The first bullet goes +z from (0,1,0) with damage 3; the piercing one goes +x from
            // (0,1,4) with damage 5.
            first.Init(V(0, 0, 1), V(0, 1, 0), false, "Player", new BulletStats { speed = 1, damage = 3 });
            piercing.Init(V(1, 0, 0), V(0, 1, 4), false, "Player", new BulletStats { speed = 1, damage = 5 });

            // Step 1: the first bullet is over the coin, the piercing one at (1,1,4); the walker goes to (3,1,4).
            StepAndWaitForWorld(1, 0);
            // Still active after passing the coin, which has no damage handler, and the barrel is
            // untouched.
            Assert.True(first.GetIsActive());
            Assert.Equal(100, barrel.health);

            // Step 2: the first bullet hits the barrel and is removed; the piercing one flies to (2,1,4) and
            // the walker steps onto it in the world step, where the collision test after the enemies hits it.
            StepAndWaitForWorld(1, 0);
            Assert.False(first.GetIsActive());
            // Barrel 100 - 3 = 97; the walker, moved from (4,1,4) via (3,1,4) to (2,1,4), meets
            // the piercing bullet there and drops 100 - 5 = 95.
            Assert.Equal(97, barrel.health);
            Assert.True(piercing.GetIsActive());
            Assert.Equal(95, walker.health);

            // Step 3: the piercing bullet leaves that tile without hitting the walker a second time.
            StepAndWaitForWorld(1, 0);
            // In step 3 the bullet goes to (3,1,4) while the walker goes to (1,1,4); the health
            // values show no second hit.
            Assert.Equal(new Vector3(3, 1, 4), piercing.transform.position);
            Assert.Equal((97, 95), (barrel.health, walker.health));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEnemyBulletHitsWhatSteppedOntoItsTileBeforeFlyingOn()
        {
            DrivenBullet bullet = null;
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 5, 0, 0);
                bullet = MakeBullet("EnemyBullet", HitBehaviour(solid: new HitEffect[] { ScriptableObject.CreateInstance<HitFX_RemoveBullet>() }));
                enemyBullets.Add(bullet);
            });
            // Starts at (3,1,0) going -x towards the player at (0,1,0), with no damage set.
            bullet.Init(V(-1, 0, 0), V(3, 1, 0), true, "Shooter", new BulletStats { speed = 1 });

            StepAndWaitForWorld(1, 0);
            // The player went to (1,1,0) and the bullet to (2,1,0), one tile apart.
            Assert.Equal(new Vector3(2, 1, 0), bullet.transform.position);

            // The player walks onto the bullet's tile; the bullet hits the (solid) player there instead
            // of flying through to (1,1,0).
            StepAndWaitForWorld(1, 0);
            Assert.Equal(V(2, 1, 0), playerEntity.GetTilePos());
            // The bullet is stopped on the tile it shared with the player, so it never reaches
            // (1,1,0).
            Assert.False(bullet.GetIsActive());
            Assert.Equal(new Vector3(2, 1, 0), bullet.transform.position);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ABulletLeavingTheMapIsRemoved()
        {
            DrivenBullet bullet = null;
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 3, 0, 1);
                bullet = MakeBullet("EnemyBullet", HitBehaviour());
                enemyBullets.Add(bullet);
            });
            // x 10 is the map's last column.
            bullet.Init(V(1, 0, 0), V(9, 1, 1), true, "Shooter", new BulletStats { speed = 1 });

            StepAndWaitForWorld(1, 0);
            Assert.True(bullet.GetIsActive());
            // Still active at x 10, the last column inside the map.
            Assert.Equal(new Vector3(10, 1, 1), bullet.transform.position);

            StepAndWaitForWorld(1, 0);
            // The next step would carry it to x 11, outside the map, and it is deactivated even
            // though its hit behaviour has no effects.
            Assert.False(bullet.GetIsActive());
            Assert.Empty(Engine.Exceptions);
        }

        // ---- a moving platform moves once per world step ----

        [Fact]
        public void AMovingPlatformMovesOneTilePerWorldStepWithWhatStandsOnIt()
        {
            MovingPLF platform = null;
            MapEntity block = null, crate = null;
            var moved = new List<GameObject>();
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 9, 0, 0);
                // Only the group carries DrivenMovingGrp; the block is a child of the platform and
                // moves with it, while the crate above it has no parent.
                GameObject group = SceneKit.Make("PlatformGroup");
                GameObject plf = SceneKit.Make("Platform", group.transform, V(2, 0, 3));
                platform = plf.AddComponent<MovingPLF>()
                    .Set("moveDirs", new[] { V(1, 0, 0), V(1, 0, 0), V(-1, 0, 0), V(-1, 0, 0) });
                block = Entity("Block", V(2, 0, 3), parent: plf.transform);
                crate = Entity("Crate", V(2, 1, 3));
                group.AddComponent<DrivenMovingGrp>();
            });
            // OnPlatformMoved is static, so the listener is removed in finally even when an assert
            // fails, leaving no handler behind for later tests.
            Action<GameObject> listener = go => moved.Add(go);
            DrivenMovingGrp.OnPlatformMoved += listener;
            try
            {
                // From x 2: +1 to 3, +1 to 4, -1 to 3, -1 to 2, then the list starts again with +1
                // to 3; the crate on top follows each time and stays grounded.
                int[] expectedX = { 3, 4, 3, 2, 3 };
                for (int i = 0; i < expectedX.Length; i++)
                {
                    StepAndWaitForWorld(1, 0);
                    Assert.Equal(V(expectedX[i], 0, 3), block.GetTilePos());
                    Assert.Equal(new Vector3(expectedX[i], 0, 3), block.transform.position);
                    Assert.Equal(V(expectedX[i], 1, 3), crate.GetTilePos());
                    Assert.Equal(new Vector3(expectedX[i], 1, 3), crate.transform.position);
                    Assert.True(map.IsGrounded(V(expectedX[i], 1, 3)));
                }
                Assert.Equal(5, moved.Count);
                // Five events, one per world step, and each reports the platform object.
                Assert.All(moved, go => Assert.Same(platform.gameObject, go));

                // MovingPLF's own SetActive; after it the next world step moves the block no
                // further and raises no event.
                platform.SetActive(false);
                StepAndWaitForWorld(-1, 0);
                Assert.Equal(V(3, 0, 3), block.GetTilePos());
                Assert.Equal(5, moved.Count);
            }
            finally
            {
                DrivenMovingGrp.OnPlatformMoved -= listener;
            }
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APlatformWaitsWhileSomethingSolidIsInItsWay()
        {
            MapEntity block = null, wall = null;
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 9, 0, 0);
                GameObject plf = SceneKit.Make("Platform", null, V(2, 0, 3));
                // Two directions, +x then -x, with a solid wall right of the block.
                plf.AddComponent<MovingPLF>().Set("moveDirs", new[] { V(1, 0, 0), V(-1, 0, 0) });
                block = Entity("Block", V(2, 0, 3), parent: plf.transform);
                wall = Entity("Wall", V(3, 0, 3));
            });

            StepAndWaitForWorld(1, 0);
            // Blocked by the wall at (3,0,3): the block waits on its tile.
            Assert.Equal(V(2, 0, 3), block.GetTilePos());

            wall.SetSolid(false);
            // With the wall no longer solid the waiting +x move happens; the next step is -x, so
            // the blocked step did not use up a direction.
            StepAndWaitForWorld(1, 0);
            Assert.Equal(V(3, 0, 3), block.GetTilePos());
            StepAndWaitForWorld(1, 0);
            Assert.Equal(V(2, 0, 3), block.GetTilePos());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void InteractingWithAPlatformSwitchStartsItsPlatformsForOneWorldStep()
        {
            MapEntity block = null;
            BuildLevel(V(0, 1, 0), () =>
            {
                Floor(0, 5, 0, 2);
                GameObject plf = SceneKit.Make("Platform", null, V(4, 0, 5));
                // Starts at (4,0,5) moving +z then -z, but the switch is built with isMoving
                // false.
                MovingPLF platform = plf.AddComponent<MovingPLF>().Set("moveDirs", new[] { V(0, 0, 1), V(0, 0, -1) });
                block = Entity("Block", V(4, 0, 5), parent: plf.transform);

                GameObject lever = SceneKit.Make("Switch", null, V(3, 1, 2));
                lever.AddComponent<JalveNor.Interactables.InteractablePlatformSwitch>()
                    .Set("platforms", new[] { platform })
                    .Set("isMoving", false)
                    .Set("spriteVisuals", lever.AddComponent<SpriteRenderer>());
            });

            // Out of reach (3.6 units): nothing happens, and the world does not step.
            InputSystem.Press("Interact");
            // Thirty frames after the press the world count is still 0, so the out-of-reach
            // interaction uses no world step either.
            Engine.Frames(30);
            Assert.Equal(0, worldSteps);
            // Right, right and forward bring the player from (0,1,0) to (2,1,1); the block has
            // stayed at (4,0,5) throughout.
            StepAndWaitForWorld(1, 0);
            StepAndWaitForWorld(1, 0);
            StepAndWaitForWorld(0, 1);
            Assert.Equal(V(4, 0, 5), block.GetTilePos());

            // In reach (1.4 units), facing it: the switch takes no turn of its own.
            Assert.Equal(V(2, 1, 1), playerEntity.GetTilePos());
            InputSystem.Press("Interact");
            Engine.Frames(30);
            // Still three world steps after the press in reach: interacting takes no turn.
            Assert.Equal(3, worldSteps);

            // The next step moves the platform once, then the switch stops it again.
            StepAndWaitForWorld(1, 0);
            // One world step moves the block +z to (4,0,6); on the next step it stays put, as the
            // switch has stopped it.
            Assert.Equal(V(4, 0, 6), block.GetTilePos());
            StepAndWaitForWorld(-1, 0);
            Assert.Equal(V(4, 0, 6), block.GetTilePos());
            Assert.Empty(Engine.Exceptions);
        }

        // ---- stepping off the ground makes the player fall ----

        [Fact]
        public void SteppingOffTheGroundMakesThePlayerFall()
        {
            var fallen = new List<GameObject>();
            // Floor x 0 to 4 on row z 0 with a gap at x 3.
            BuildLevel(V(1, 1, 0), () => Floor(0, 4, 0, 0, V(3, 0, 0)));
            events.OnPlayerFalls += go => fallen.Add(go);

            StepAndWaitForWorld(1, 0);
            Assert.Empty(fallen);

            // The second step lands above the gap; the map reports the player on (3,1,0) and the
            // fall event fires once with the player object.
            StepAndWaitForWorld(1, 0);
            Assert.Equal(V(3, 1, 0), playerEntity.GetTilePos());
            Assert.Equal(new[] { player }, fallen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void StairsCarryThePlayerWithoutGroundBelow()
        {
            var fallen = new List<GameObject>();
            BuildLevel(V(1, 1, 0), () =>
            {
                Floor(0, 1, 0, 0);
                // No floor tile under x 2, only the non-solid stairs entity at the player's
                // height.
                Entity("Stairs", V(2, 1, 0), solid: false).gameObject.AddComponent<Stairs>();
            });
            events.OnPlayerFalls += go => fallen.Add(go);

            StepAndWaitForWorld(1, 0);
            Assert.Equal(V(2, 1, 0), playerEntity.GetTilePos());
            // Standing on the stairs tile raises no fall even though there is no floor below it.
            Assert.Empty(fallen);

            // A beam puts the player on its tile at once, on the map and in the world.
            player.GetComponent<PlayerMovementTileBased>().BeamTo(V(0, 1, 0));
            // Both values are checked right after BeamTo with no frame in between, so the beam
            // updates the map tile and the transform synchronously.
            Assert.Equal(V(0, 1, 0), playerEntity.GetTilePos());
            Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
            StepAndWaitForWorld(1, 0);
            // An ordinary step from the beamed tile onto the floor also raises no fall.
            Assert.Equal(V(1, 1, 0), playerEntity.GetTilePos());
            Assert.Empty(fallen);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
