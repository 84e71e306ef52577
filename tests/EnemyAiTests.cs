// Tests of the enemies: the kinds of host/Enemies.cs, with trees built from the game's AI tasks, in a
// small walled room (the Arena's Room) with the player at (1,1,1); each player step steps them once.
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class EnemyAiTests : EngineTest
    {
        const string Room = "EnemyRoom";
        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);
        int worldSteps;
        DrivenBehaviour[] enemies;
        Vector3Int? plate;

        /// <summary>The room (x 0..6, z 0..2) with the kinds placed on their tiles (and a walk-on trigger's box on the plate).</summary>
        void Load(params (GameObject kind, Vector3Int tile)[] placed)
        {
            LevelScene.Content[Room] = () =>
            {
                Transform room = Arena.Room(6, 2);
                enemies = placed.Select(p => Enemies.Place(p.kind, p.tile, room)).ToArray();
                if (plate is Vector3Int tile) LevelScene.TriggerBox("Plate", room, tile);
            };
            Engine.RegisterScene(Room, () => LevelScene.Build(Room));
            Engine.LoadSceneNow(Room);
            GameEventManager.instance.OnWorldFinished += () => worldSteps++;
            Engine.Frames(3);
        }

        void Step(int x, int z)
        {
            int before = worldSteps;
            InputSystem.SetValue("Move", new Vector2(x, z));
            Assert.True(Engine.RunUntil(() => worldSteps > before, 900), "the world did not step");
        }

        static Vector3Int Tile(Component c) => c.GetComponent<MapEntity>().GetTilePos();
        static int PlayerHealth => MapManager.instance.GetPlayer().GetComponent<PlayerStats>().GetHealth();
        static BehaviorTree Tree(Component c) => c.GetComponent<BehaviorTree>();
        static void Set(Component c, string variable, object value) => Tree(c).SetVariableValue(variable, value);
        static bool Shown(string line) => Look.Lines().Contains(line);
        /// <summary>A sprite of that name shown in the world (at the tile, when given).</summary>
        static bool ShownSprite(string sprite, string at = "") =>
            Look.Lines().Any(l => l.StartsWith("sprite ") && l.Contains(": " + sprite + " at " + at));
        static bool OnMap(Component c) => MapManager.instance.GetEntities(Tile(c))?.Contains(c.GetComponent<MapEntity>()) == true;

        [Fact]
        public void AfterEachPlayerStepAnEnemyTakesOneStepOfItsTreeAndWalksRoundASolidTile()
        {
            Load((Enemies.Grunt, V(4, 1)));
            DrivenBehaviour grunt = enemies[0];
            MapEntity cover = LevelScene.Entity("Cover", V(3, 1));
            MapManager.instance.AddEntityToMap(cover, V(3, 1));
            Engine.Frames(30);
            Assert.Equal(V(4, 1), Tile(grunt));                   // it waits for the player

            Step(0, 1);                                           // player to (1,1,2); the cover blocks the straight way
            Assert.Equal(V(4, 2), Tile(grunt));
            Assert.Equal((Vector3)V(4, 2), grunt.transform.position);
            Assert.NotEqual(TaskStatus.Running, Tree(grunt).ExecutionStatus);
            Assert.True(Shown("entity Grunt(Clone) at (4, 1, 2) health 3 facing (0, 0, 1) shows Chase"));

            Step(1, 0);                                           // player to (2,1,2): one more tile, next to it
            Assert.Equal(V(3, 2), Tile(grunt));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AMeleeEnemyMarksThePlayersTileThenStrikesWhatItsPatternCovers()
        {
            plate = V(2, 1);                                      // the trigger's box there does not hide the player
            Load((Enemies.Grunt, V(3, 1)));
            Step(1, 0);                                           // player to (2,1,1), inside the grunt's ring
            Assert.Equal(4, PlayerHealth);
            Assert.True(ShownSprite("Mark", "(2, 1, 1)"));
            Assert.Contains(" shows Attack", Look.Lines().Single(l => l.StartsWith("entity Grunt")));

            Step(0, 1);                                           // to (2,1,2): still inside the ring
            Assert.Equal(3, PlayerHealth);
            Assert.Contains("health=3", Program.Status());
            Assert.False(ShownSprite("Mark"));

            Step(-1, 0);                                          // it rests a step after striking
            Assert.Equal(3, PlayerHealth);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AShooterForeshadowsTheBulletsPathThenItsPooledBulletFliesATileAStepIntoThePlayer()
        {
            Load((Enemies.Shooter, V(6, 1)));
            DrivenBehaviour shooter = enemies[0];
            Set(shooter, "countdown", 1);
            Step(1, 0);                                           // the "!" step: it aims along the row
            Engine.RunSeconds(1);
            Assert.True(ShownSprite("Foreshadow", "(5, 1, 1)"));
            Assert.True(Shown("text FlyingText(Clone): !"));

            Step(1, 0);                                           // it shoots: the bullet leaves its tile
            Assert.True(Shown("bullet at (5, 1, 1)"));
            Assert.False(ShownSprite("Foreshadow"));
            Step(1, 0);                                           // the player (4,1,1) meets the bullet
            Assert.Equal(3, PlayerHealth);
            Assert.DoesNotContain(Look.Lines(), l => l.StartsWith("bullet at"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EveryKindOfSpitFliesTowardsThePlayerItSees()
        {
            Load((Enemies.Crawler, V(6, 1)));
            DrivenBehaviour crawler = enemies[0];
            crawler.Appear();                                     // a minion shows once it is spawned
            var dirs = new List<Vector3>();
            GameEventManager.instance.OnBulletSpawned += b => dirs.Add(b.GetComponent<DrivenBullet>().GetFlyDir());
            for (int round = 0; round <= 4; round++)
            {
                Set(crawler, "attackState", ATTACKSTATES.ATTACK);
                Step(round % 2 == 0 ? 1 : -1, 0);                 // the player keeps to the crawler's row
            }
            Assert.Equal(Enumerable.Repeat((Vector3)Vector3Int.left, 5), dirs);
            Assert.Equal(0, ((SharedInt)Tree(crawler).GetVariable("round")).Value);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void NextToThePlayerACrawlerBurstsAndIsGoneAndAShooterStrikesAndBeamsAway()
        {
            Load((Enemies.Crawler, V(3, 1)), (Enemies.Shooter, V(3, 0)));
            DrivenBehaviour crawler = enemies[0], shooter = enemies[1];
            crawler.Appear();
            Step(1, 0);                                           // the player to (2,1,1), next to both
            Assert.True(crawler.isDead && !OnMap(crawler));
            Assert.True(PlayerHealth <= 3);
            Assert.NotEqual(V(3, 0), Tile(shooter));
            Assert.True(Shown("sound Beam"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BombsAndBouldersAreThrownToTheAimedTileAndHitThere()
        {
            Load((Enemies.Shooter, V(6, 1)));
            DrivenBehaviour shooter = enemies[0];
            Set(shooter, "countdown", 1);
            Set(shooter, "round", 3);
            Step(0, 1);                                           // the bomb is aimed at the player's tile
            Assert.True(ShownSprite("Aim", "(1, 1, 2)"));
            Step(1, 0);                                           // and laid there as the player steps aside
            Assert.True(ShownSprite("Bomb", "(1, 1, 2)"));
            Step(0, -1);                                          // it goes off with the player next to it
            Assert.Equal(3, PlayerHealth);
            Assert.False(ShownSprite("Bomb"));

            Set(shooter, "countdown", 1);
            Set(shooter, "round", 1);
            Step(-1, 0);                                          // a boulder is aimed at a tile near the player
            var aim = (SharedVector3Int)Tree(shooter).GetVariable("aimTile");
            Assert.True(ShownSprite("Aim", aim.Value.ToString()));
            Step(1, 0);
            Assert.True(ShownSprite("Boulder"));
            Engine.RunSeconds(1);
            Boulder boulder = Pool.instance.GetBoulder();         // back in the pool, where it landed
            Assert.False(boulder.gameObject.activeSelf);
            Assert.Equal(aim.Value, Vector3Int.RoundToInt(boulder.transform.position));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheCountdownBarCountsDownEachStepTheExclamationComesTheStepBeforeItActsAndRoundsPickTheAttack()
        {
            Load((Enemies.Shooter, V(6, 1)));
            DrivenBehaviour shooter = enemies[0];
            string Line() => Look.Lines().Single(l => l.StartsWith("entity Shooter"));
            Set(shooter, "countdown", 2);
            Step(0, 1);
            Assert.EndsWith(" countdown 1", Line());
            Assert.False(Shown("text FlyingText(Clone): !"));
            Step(0, -1);                                          // zero: the "!", and the bullet's path
            Assert.EndsWith(" countdown 0", Line());
            Assert.True(Shown("text FlyingText(Clone): !"));
            Assert.True(ShownSprite("Foreshadow"));
            Step(0, 1);                                           // round 0 acts: a bullet; then round 1
            Assert.EndsWith(" countdown 2", Line());
            Assert.Contains(Look.Lines(), l => l.StartsWith("bullet at"));
            Assert.Equal(1, ((SharedInt)Tree(shooter).GetVariable("round")).Value);
            Step(0, -1);
            Step(0, 1);                                           // round 1 aims with the aimer, no bullet path
            Assert.EndsWith(" countdown 0", Line());
            Assert.True(ShownSprite("Aim"));
            Assert.False(ShownSprite("Foreshadow"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ANestSpawnsCrawlersFromItsPoolOnFreeTilesAndWhatItsOnDieSpawnersHoldWhenItDies()
        {
            Load((Enemies.Nest, V(5, 1)));
            DrivenBehaviour nest = enemies[0];
            Set(nest, "countdown", 0);                            // its next step is the one after the "!"
            Step(0, 1);
            List<DrivenBehaviour> crawlers = Object.FindObjectsOfType<DrivenBehaviour>().Where(d => d.name.StartsWith("Crawler") && d.GetIsActive()).ToList();
            // the pool holds three: on the first three free tiles of its spawn pattern (the fourth stays empty)
            Assert.True(new HashSet<Vector3Int> { V(5, 0), V(4, 1), V(6, 1) }.SetEquals(crawlers.Select(Tile)));
            Assert.All(crawlers, c => Assert.True(OnMap(c)));
            Assert.Contains(Look.Lines(), l => l.StartsWith("entity Crawler(Clone) at (5, 1, 0) health 1"));
            Assert.True(Shown("entity Thorn at (4, 1, 1)"));      // the placed nest's own thorn circles it

            var pooled = (DrivenBehaviour)nest.GetComponent<OnDieEnemieSpawner>().Get("pooled");
            Set(pooled, "attackState", ATTACKSTATES.ATTACK);
            nest.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(3);
            Engine.Frames(2);
            Assert.False(OnMap(nest));
            Assert.True(Shown("entity Husk(Clone) at (5, 1, 1)"));
            DrivenBehaviour hatched = Object.FindObjectsOfType<DrivenBehaviour>().Single(d => d.name.StartsWith("Crawler") && Tile(d) == V(5, 1));
            Assert.True(hatched.GetIsActive() && OnMap(hatched));
            Assert.Same(pooled, hatched);                         // brought back to life: full health, its tree's state reset
            Assert.Equal(1, hatched.GetComponent<DamageHandlerEnemy>().GetHealth());
            Assert.Equal(ATTACKSTATES.IDLE, ((SharedATTACKSTATES)Tree(hatched).GetVariable("attackState")).Value);
            Step(0, -1);
            Step(0, 1);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ANestsLaserStopsAtCoverAndEndsWhereItsRowLeavesTheMap()
        {
            Load((Enemies.Nest, V(5, 1)));
            DrivenBehaviour nest = enemies[0];
            MapEntity cover = LevelScene.Entity("Cover", V(4, 1));
            MapManager.instance.AddEntityToMap(cover, V(4, 1));
            Set(nest, "countdown", 0);                            // its next step fires the laser to the left
            Set(nest, "round", 2);
            Step(1, 0);                                           // player to (2,1,1), in the row behind the cover
            Assert.Equal(4, PlayerHealth);

            Object.Destroy(cover.gameObject);                     // no cover, and a gap in the wall at the row's end
            Object.Destroy(MapManager.instance.GetEntities(V(-1, 1)).Single().gameObject);
            Set(nest, "countdown", 0);
            Set(nest, "round", 2);
            Step(-1, 0);
            Assert.Equal(3, PlayerHealth);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheCrawlersSearchLooksPastThePlayersReplyAndStepsToTheTilesFarthestFromIt()
        {
            Load();
            var search = new MinMaxAi().Set("searchDepth", 2).Set("myAttackPattern", new[] { Vector3Int.left, Vector3Int.right, Vector3Int.forward, Vector3Int.back });
            for (int i = 0; i < 20; i++)                          // ties are broken at random
                Assert.Equal(5, search.GetBestMove(V(4, 1), V(1, 1)).x);
        }

        [Fact]
        public void ACrawlerSteersTheWayBestAlignedWithThePlayerItSees()
        {
            Load((Enemies.Crawler, V(4, 0)));
            DrivenBehaviour crawler = enemies[0];
            crawler.Appear();
            Step(0, 1);                                           // player to (1,1,2): three tiles left and two up
            Assert.Equal(new Vector3Int(-1, 0, 1), ((SharedVector3Int)Tree(crawler).GetVariable("steerDir")).Value);
            Assert.Equal(V(3, 1), Tile(crawler));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEnemyOverAHoleFallsAndDiesByItsDrivenBehaviourOrByItsTree()
        {
            Load((Enemies.Grunt, V(5, 2)), (Enemies.Shooter, V(5, 0)));
            var fell = new List<GameObject>();
            GameEventManager.instance.OnEnemyFalls += fell.Add;
            Hole.instance.PlaceHole(V(5, 2));
            Hole.instance.PlaceHole(V(5, 0));
            Step(0, 1);
            Assert.All(enemies, e => Assert.True(e.isDead && !OnMap(e)));
            Assert.Equal(new[] { enemies[0].gameObject }, fell); // the shooter's tree let it fall (canFall is off)
            Assert.DoesNotContain(Look.Lines(), l => l.StartsWith("entity Grunt") || l.StartsWith("entity Shooter"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEnemyWhoseHealthReachesZeroLeavesTheMapItsMarksHideAndItsTreeStops()
        {
            Load((Enemies.Grunt, V(3, 1)));
            DrivenBehaviour grunt = enemies[0];
            Step(1, 0);                                           // it marks the player's tile
            Assert.True(ShownSprite("Mark", "(2, 1, 1)"));
            Set(grunt, "myPos", new Vector3Int(9, 9, 9));         // its tree's first task would overwrite this
            grunt.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(3, null);
            Assert.False(OnMap(grunt));
            Assert.False(ShownSprite("Mark"));
            Assert.DoesNotContain(Look.Lines(), l => l.StartsWith("entity Grunt"));
            Step(0, 1);                                           // no strike comes
            Assert.Equal(4, PlayerHealth);
            Assert.Equal(new Vector3Int(9, 9, 9), ((SharedVector3Int)Tree(grunt).GetVariable("myPos")).Value);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AFlyingTextReusedWhileItFadesShowsItsNewTextAtFullAlpha()
        {
            Load();
            FxManager.instance.PlayerIngameText(V(2, 1), "!");
            Engine.RunSeconds(1);                                 // the first label has begun to fade
            for (int i = 0; i < 5; i++) FxManager.instance.PlayerIngameText(V(2, 1), "?");   // the fifth reuses it
            Engine.RunSeconds(0.5f);                              // still rising: nothing fades yet
            Assert.Equal(new[] { 1f, 1f, 1f, 1f, 1f }, Object.FindObjectsOfType<TMPro.TextMeshPro>().Where(t => t.text == "?").Select(t => t.alpha));
        }

        [Fact]
        public void ForeshadowMarksShownBeforeThePoolGrowsAreStillHiddenByHide()
        {
            Load((Enemies.Shooter, V(6, 1)));
            var marks = enemies[0].GetComponent<BulletForeshadowContainer>();
            marks.Show(true, V(6, 1), Vector3Int.left, 1);
            marks.Show(true, V(6, 1), new[] { V(5, 1), V(4, 1) });                                    // each Show needs more marks
            marks.Show(true, V(6, 1), new[] { Vector3Int.left, Vector3Int.forward, Vector3Int.back }, 1);
            marks.Show(true, V(6, 1), Vector3Int.left, 4);
            Engine.RunSeconds(1);
            marks.Hide();
            Assert.False(ShownSprite("Foreshadow"));
        }
    }
}
