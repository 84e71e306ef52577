// Tests of the fights, damage and death in the Barracks level the host builds: the player walks in with
// the host's commands, the fights start and end as the game runs them, and the test reads the game's state and `look`.
using System.Collections.Generic;
using System.Linq;
using Host;
using JalveNor.Lorvatix.Combat;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Joining the "Engine" collection keeps xUnit from running these tests in parallel with each
    /// other or with the other "Engine" test class, since they all drive the same running engine
    /// and its scenes.
    /// </summary>
    [Collection("Engine")]
    public class CombatTests : EngineTest, System.IDisposable
    {
        /// <summary>
        /// The player and the enemies walk on height 1, so V only takes x and z; V(10, 0) gives
        /// (10, 1, 0), the first tile the east room's drawn enemies are expected on.
        /// </summary>
        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);

        /// <summary>
        /// The driver's waiting-for-player event sets this, and Play clears it before each command,
        /// so true means the player's turn has come back since that command.
        /// </summary>
        bool waiting;
        /// <summary>
        /// The game event manager's combat start and end events bump these counters; each test
        /// compares them with how many fights began or ended since Load.
        /// </summary>
        int combatStarts, combatEnds;

        /// <summary>
        /// Every Barracks test calls this first: it loads the scene, then hooks the counters to the
        /// event manager of the newly loaded scene, and gives the scene three frames to start up
        /// before any command is sent.
        /// </summary>
        void Load()
        {
            Engine.LoadSceneNow(Barracks.Scene);
            // The driver's event is static and outlives the scene, so the handler is a named
            // method that Dispose can remove again.
            DriverLinearv02.OnWaitingForPlayer += Waiting;
            GameEventManager.instance.OnCombatStarted += () => combatStarts++;
            GameEventManager.instance.OnCombatEnd += () => combatEnds++;
            Engine.Frames(3);
        }

        /// <summary>
        /// A method rather than a lambda, so Dispose can unsubscribe the same delegate it
        /// subscribed.
        /// </summary>
        void Waiting(PlayerManager player) => waiting = true;

        /// <summary>
        /// xUnit calls this after each test; it takes the static handler off the driver's event and
        /// then calls the inherited Dispose.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            DriverLinearv02.OnWaitingForPlayer -= Waiting;
            Dispose();
        }

        /// <summary>Host commands; a move or a confirm plays on until the player's next turn.</summary>
        void Play(params string[] commands)
        {
            // Each command is split at its spaces into a key and an optional argument: "aim up"
            // becomes "aim" and "up", and "right" becomes "right" with an empty argument.
            foreach (string command in commands)
            {
                waiting = false;
                string[] parts = command.Split(' ');
                // Controls.Apply returns false for a command it does not accept, so a mistyped
                // command fails the test right here.
                Assert.True(Controls.Apply(parts[0], parts.Length > 1 ? parts[1] : ""));
                Engine.Frames(3);
                // Aim and slot commands only pick a tile or a drink and take no turn, so waiting
                // for the next turn after them would time out; every other command must bring the
                // game back to Gameplay with the player's turn within 1500 steps, and the failure
                // message shows the command, the state and the engine's exceptions.
                if (!command.StartsWith("aim") && !command.StartsWith("slot"))
                    Assert.True(Engine.RunUntil(() => waiting && State == GameStates.Gameplay, 1500), command + " " + State + " " + string.Join("; ", Engine.Exceptions));
            }
        }

        /// <summary>Walks from the start past the drink into the hall: its fight starts.</summary>
        void EnterTheHall() => Play("right", "up", "right", "right");

        /// <summary>
        /// Read fresh on each use, so after a scene reload these helpers reach the new scene's
        /// managers and objects.
        /// </summary>
        static GameStates State => StateManager.instance.CurrentState;
        static GameObject Player => MapManager.instance.GetPlayer().gameObject;
        static List<string> Look() => Host.Look.Lines().ToList();
        static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
        /// <summary>
        /// Reads the trigger's private "pack" field through Get and returns its enemy array; Grunt
        /// and Shooter are its first and second entries.
        /// </summary>
        static DrivenBehaviour[] Pack(string trigger) => ((Pack)Find<Component>(trigger).GetComponent<TriggerBase>().Get("pack")).enemies;
        static DrivenBehaviour Grunt => Pack("HallFight")[0];
        static DrivenBehaviour Shooter => Pack("HallFight")[1];
        static Door HallDoor => Find<Door>("HallDoor");
        static bool Solid(Vector3Int tile) => MapManager.instance.IsSolid(tile);

        // ---- the fight starts ----

        [Fact]
        public void EnteringTheHallShowsItsEnemiesOneByOneIntroducesEachKindOnceLocksTheDoorAndSaves()
        {
            Load();
            // These three steps stop one tile short of the hall, so the grunt is still hidden
            // while the door already stands open.
            Play("right", "up", "right");
            Assert.False(Grunt.isVisible);
            Assert.True(HallDoor.IsOpen);                    // it opened as the player came near

            // The last step is applied directly instead of through Play, which would wait out the
            // whole intro; here the test has to watch the frozen intro as it runs.
            Controls.Apply("right", "");
            Assert.True(Engine.RunUntil(() => State == GameStates.Freeze, 100));
            Assert.True(Grunt.isVisible);
            Assert.False(Shooter.isVisible);
            // The shooter shows up 0.3 seconds after the grunt, so the enemies appear one after
            // the other and not all at once.
            Engine.RunSeconds(0.3f);
            Assert.True(Shooter.isVisible && Shooter.GetIsActive());
            Engine.RunSeconds(0.3f);
            // After another 0.3 seconds the grunt's introduction card is up; a key press skips it,
            // and the shooter's card follows.
            Assert.Contains("text VorstellerLabel: Grunt", Look());
            Input.Press("space");                           // any key skips the card
            Engine.RunSeconds(0.6f);
            Assert.Contains("text VorstellerLabel: Shooter", Look());
            // Only once the last card is gone does the game return to Gameplay, and by then the
            // door is shut and its tile is solid.
            Assert.True(Engine.RunUntil(() => State == GameStates.Gameplay, 300));
            Assert.False(HallDoor.IsOpen);
            Assert.True(Solid(Barracks.HallDoor));
            Assert.Contains("sprite HallDoor: HallDoor at (3, 1, 2)", Look());
            // Both enemies appeared, yet the fight is counted as starting exactly once.
            Assert.Equal(1, combatStarts);

            // the save at the fight's start holds the enemies as they appeared
            Grunt.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(1);
            // The grunt lost one of its three health points just before; ResetAll brings it back
            // to 3 and keeps it visible, which shows the fight's save was taken after the enemies
            // appeared.
            TempSaveManager.instance.ResetAll();
            Assert.Equal(3, Grunt.GetComponent<DamageHandlerEnemy>().GetHealth());
            Assert.True(Grunt.isVisible);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AHallFightSetInactiveStartsNoFight()
        {
            Load();
            // The trigger is turned off before the player walks in, so the hall then starts no
            // fight, the grunt stays hidden and the door stays open.
            Find<CombatTrigger>("HallFight").SetActive(false);
            EnterTheHall();
            Assert.Equal(0, combatStarts);
            Assert.False(Grunt.isVisible);
            Assert.True(HallDoor.IsOpen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APackWithEmptySlotsStartsItsFightAndEndsItWhenItsEnemiesAreDead()
        {
            Load();
            DrivenBehaviour grunt = Grunt, shooter = Shooter;
            CombatTrigger fight = Find<CombatTrigger>("HallFight");
            // The private pack is replaced by one with null holes in both its enemy and door
            // arrays, so the test checks that a fight still starts and ends when some of its slots
            // are empty.
            fight.Set("pack", new Pack { enemies = new[] { grunt, null, shooter }, doors = new[] { null, HallDoor } });
            // Init runs again so the trigger works from the replaced pack instead of the one it
            // read at the level's start.
            fight.Init();                                       // as the level's start does
            StartTheHallFight();
            Assert.True(shooter.isVisible);
            // Three damage to the grunt and two to the shooter kill both, and the fight ends once,
            // with its door open again.
            Hurt(grunt, 3);
            Hurt(shooter, 2);
            Assert.Equal(1, combatEnds);
            Assert.True(HallDoor.IsOpen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADeadPooledEnemyHiddenAgainByASaveGoesBackToItsPoolOnce()
        {
            Load();
            // The pool's create function returns null because only its count of inactive objects
            // is read afterwards.
            var pool = new UnityEngine.Pool.ObjectPool<GameObject>(() => null);
            Grunt.InitPoolable(pool);
            Grunt.Appear();
            Grunt.SetDead();
            // The grunt is already dead when its own save is applied and hides it again; the pool
            // must end up holding it once, so the count is 1 and not 2.
            Grunt.ApplySave(Grunt.GetSaveInfos());
            Assert.Equal(1, pool.CountInactive);
        }

        /// <summary>Enters the hall and waits out its intro: the fight runs.</summary>
        void StartTheHallFight()
        {
            EnterTheHall();
            // Every test that calls this starts from a freshly loaded scene, so this is the first
            // and only fight start so far.
            Assert.Equal(1, combatStarts);
        }

        /// <summary>Aims the Zap (slot 1) from the player's tile at the grunt, a tile an arrow key, and uses it. The
        /// fight's start puts its enemies on their start tiles in a random order.</summary>
        void ZapTheGrunt()
        {
            // The offset from the player to the grunt gives the aim steps: an offset of (2, 0, -1)
            // becomes "aim right" twice and then "aim down" once. The grunt has to stand at or to
            // the right of the player, because Enumerable.Repeat throws on a negative count.
            Vector3Int to = Grunt.GetComponent<MapEntity>().GetTilePos() - MapManager.instance.GetCurrentPlayerPos();
            var aims = Enumerable.Repeat("aim right", to.x).Concat(Enumerable.Repeat(to.z < 0 ? "aim down" : "aim up", Mathf.Abs(to.z)));
            // "slot 1" picks the Zap first, then come the aim steps, and "confirm" uses the drink
            // and waits for the next turn.
            Play(new[] { "slot 1" }.Concat(aims).Append("confirm").ToArray());
        }

        /// <summary>Hurts the enemy as a drink's hurt effect does.</summary>
        static void Hurt(Component enemy, int damage) => enemy.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(damage);

        // ---- the fight ends ----

        [Fact]
        public void WhenEveryEnemyOfThePackHasDiedTheDoorOpensTheGateOpensAndTheRoomStaysClearedAfterASaveAndARestart()
        {
            Load();
            StartTheHallFight();
            // The gate is a block group whose visible object shows whether it is shut.
            BlockGroup gate = Find<BlockGroup>("Gate");
            Play("right");                                    // the enemies step: they shut the gate
            Hurt(Shooter, 2);
            // Taking four health kills the player, who starts with 4 as the death test shows.
            Player.GetComponent<PlayerStats>().RemoveHealth(4);     // a death rewinds to the fight's start: the shooter is back
            // 3.5 seconds covers the death sequence, which is still frozen at 3.1 seconds in the
            // death test and back in Gameplay soon after.
            Engine.RunSeconds(3.5f);
            // The rewind restored the shooter, so it has to be killed again; with the grunt still
            // alive the fight goes on and the gate stays shut.
            Hurt(Shooter, 2);
            Assert.Equal(0, combatEnds);
            Assert.True(gate.visObject.activeSelf);
            // The grunt was the last enemy of the pack left alive, so its death ends the fight.
            Hurt(Grunt, 3);
            Assert.Equal(1, combatEnds);
            Assert.True(HallDoor.IsOpen);
            Assert.False(gate.visObject.activeSelf);       // every enemy that appeared is dead
            Assert.False(Solid(Barracks.Gate));

            Object.FindObjectOfType<SavingSystem>().Save();   // as the level's end saves
            // The level is loaded again from the save just made, so the rest of the test checks
            // what the save kept.
            Engine.LoadSceneNow(Barracks.Scene);
            Engine.Frames(3);
            // The counter starts again at zero and is hooked to the event manager found after the
            // reload, so only fights started after the reload are counted.
            combatStarts = 0;
            GameEventManager.instance.OnCombatStarted += () => combatStarts++;
            EnterTheHall();
            Assert.Equal(0, combatStarts);
            Assert.False(Grunt.isVisible);
            Assert.DoesNotContain(Look(), l => l.StartsWith("entity Grunt"));
            // The gate tile is no longer solid, so four more steps right from the hall end exactly
            // on it.
            Play("right", "right", "right", "right");          // through the open gate into the east room
            Assert.Equal(Barracks.Gate, MapManager.instance.GetCurrentPlayerPos());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheEastRoomsFightIsDrawnFromTheLevelsPackAndLocksTheExitDoorUntilItIsWon()
        {
            Load();
            StartTheHallFight();
            Hurt(Grunt, 3);
            Hurt(Shooter, 2);
            // Both hall enemies are dead, so five steps right lead through the gate into the east
            // room, whose fight becomes the second start.
            Play("right", "right", "right", "right", "right");
            Assert.Equal(2, combatStarts);
            // Reads the pack that the random trigger filled with the enemies it drew.
            DrivenBehaviour[] drawn = ((Pack)Find<CombatTriggerRandom>("EastFight").Get("pack")).enemies;
            EPack pack = Enemies.Packs().GetEnemies(Barracks.EnemyPack);
            // Unity names an instantiated copy after its source with "(Clone)" appended, so the
            // names show that each drawn enemy is a copy of one of the level pack's enemies.
            Assert.All(drawn, e => Assert.Contains(pack.enemies, d => e.name == d.enemy.name + "(Clone)"));
            // Exactly two enemies were drawn, and they stand on (10, 1, 0) and (10, 1, 4), in that
            // order.
            Assert.Equal(new[] { V(10, 0), V(10, 4) }, drawn.Select(e => e.GetComponent<MapEntity>().GetTilePos()));
            Assert.All(drawn, e => Assert.True(e.isVisible && e.GetIsActive()));
            // The drawn enemies are also in the driver's enemy list, so they take turns like the
            // hall's enemies.
            Assert.All(drawn, e => Assert.Contains(e, Object.FindObjectOfType<DriverLinearv02>().EnemieList));
            Assert.False(Find<Door>("ExitDoor").IsOpen);

            // Five damage each kills whatever was drawn, which ends the second fight and opens the
            // exit door.
            foreach (DrivenBehaviour enemy in drawn) Hurt(enemy, 5);
            Assert.Equal(2, combatEnds);
            Assert.True(Find<Door>("ExitDoor").IsOpen);
            Controls.Apply("right", "");
            // One step through the opened exit door finishes the level, and the game goes to the
            // game-over screen.
            Assert.True(Engine.RunUntil(() => State == GameStates.GameOverScreen, 300));   // the level's end
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AFightACutsceneStartsLeavesTheCutsceneHoldingTheGameUntilItEnds()
        {
            // This test uses the StoryWalk level instead of Barracks, so Load is not called and
            // the combat counters are not hooked.
            Engine.LoadSceneNow("StoryWalk");
            Engine.Frames(3);
            Input.Press("s");                                   // skips the level's first cutscene
            Engine.RunSeconds(0.1f);
            // BeamTo puts the player on (7, 1, 4) directly, without walking there.
            Player.GetComponent<PlayerMovementTileBased>().BeamTo(V(7, 4));
            Controls.Apply("left", "");                         // the media worm's cutscene starts its fight
            Assert.True(Engine.RunUntil(() => Find<DrivenBehaviour>("MediaWorm").isVisible, 200));
            Engine.RunSeconds(3);                               // the fight's intro is over, the cutscene's text is not
            // The fight's intro is over, yet the state stays Cutscene, so the fight does not hand
            // the game back to Gameplay while the cutscene still holds it.
            Assert.Equal(GameStates.Cutscene, State);
            Controls.Apply("left", "");
            Engine.RunSeconds(0.6f);
            // The second left press is still taken and moves the player one tile, from (7, 1, 4)
            // to (6, 1, 4).
            Assert.Equal(V(6, 4), MapManager.instance.GetCurrentPlayerPos());
            Assert.Empty(Engine.Exceptions);
        }

        // ---- backup troops ----

        [Fact]
        public void EveryThirtyOneStepsATroopAppearsNearThePlayerTheTimerShowsTheLastNineStepsAndAfterAHundredTheFightEnds()
        {
            Load();
            StartTheHallFight();
            Grunt.Freeze(true);
            Shooter.Freeze(true);
            TMPro.TextMeshProUGUI timer = Find<TMPro.TextMeshProUGUI>("TroopTimerLabel");
            Assert.False(timer.enabled);
            // The troop sender's step count is set to 18, so the loop counts its first step as
            // step 19.
            Find<CombatSendNewTroops>("CombatManager").Set("fightDuration", 18);    // 18 steps on
            for (int step = 19; step <= 30; step++)
            {
                // Odd steps go right and even steps go left, so the player moves back and forth
                // over the same two tiles and the steps keep counting.
                Play(step % 2 == 1 ? "right" : "left");
                // The timer is hidden until step 21; there its label reads 9, and it is red by
                // step 28.
                Assert.Equal(step >= 21, timer.enabled);
                if (step == 21) Assert.Contains("text TroopTimerLabel: 9", Look());
                if (step == 28) Assert.Equal(Color.red, timer.color);
            }
            // Counts the entity lines before the troop arrives, so exactly one more can be
            // expected afterwards.
            int before = Look().Count(l => l.StartsWith("entity"));

            Random.InitState(53);       // its first draw picked a wall's top, from where no troop comes down, and before that
                                        // the tile above the shooter, which carries no one
            Play("right");
            List<string> shown = Look();
            Assert.Equal(before + 1, shown.Count(l => l.StartsWith("entity")));
            // Single fails unless exactly one visible driven enemy besides the grunt and the
            // shooter exists: that one is the new troop.
            DrivenBehaviour troop = Object.FindObjectsOfType<DrivenBehaviour>().Single(d => d.isVisible && d != Grunt && d != Shooter);
            Vector3Int at = troop.GetComponent<MapEntity>().GetTilePos();
            // The troop stands within five tiles of (5, 1, 2) in both x and z, not on that tile
            // itself, and at height 1.
            Assert.True(Mathf.Abs(at.x - 5) <= 5 && Mathf.Abs(at.z - 2) <= 5 && at != V(5, 2) && at.y == 1, at.ToString());
            Assert.Contains("text PopUpLabel: SupportArrived", shown);
            Assert.Contains("text FlyingText(Clone): Verstärkung ist eingetroffen", shown);
            // Once the troop has arrived, the timer is hidden again.
            Assert.False(timer.enabled);

            // the observer ends a fight that has run a hundred steps
            Find<CombatObserver>("CombatManager").Set("fightDuration", 100);
            // The combat observer has its own fightDuration field; at 100, the next step ends the
            // fight, the troop stays standing, and the hall door opens.
            Play("left");
            Assert.True(troop.isVisible);                           // it stands, and does not fall
            Assert.Equal(1, combatEnds);
            Assert.True(HallDoor.IsOpen);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }

        // ---- damage ----

        [Fact]
        public void ADrinksHitLowersAnEnemysHealthBarAndAnEnemysHitLowersThePlayersHeartsWithAFloatingNumber()
        {
            Load();
            StartTheHallFight();
            Shooter.Freeze(true);
            // The Zap's one damage takes the grunt from 3 to 2 health; its health bar shows two
            // lit hearts and a floating "-1".
            ZapTheGrunt();
            Assert.Equal(2, Grunt.GetComponent<DamageHandlerEnemy>().GetHealth());
            Assert.Equal(2, Grunt.GetComponentInChildren<HealthBar>().hearts.Count(h => h.enabled));
            Assert.Contains("text DamageText(Clone): -1", Look());

            // The player steps up and down, up to twelve times, and stops at the first step after
            // which health is no longer 4.
            for (int step = 0; step < 12 && Player.GetComponent<PlayerStats>().GetHealth() == 4; step++) Play(step % 2 == 0 ? "up" : "down");
            List<string> shown = Look();
            // One hit takes the player from 4 to 3: three full hearts are left, and the fourth
            // shows only its background.
            Assert.Equal(3, Player.GetComponent<PlayerStats>().GetHealth());
            Assert.Contains("text FlyingText(Clone): -1", shown);
            Assert.Equal(3, shown.Count(l => l.StartsWith("image Heart") && l.EndsWith("Full: HeartFull")));
            Assert.Contains("image Heart4Bg: HeartBg", shown);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ARingWeakensTheGruntItHitsShowingItsIconSoTheNextZapHitsDouble()
        {
            Load();
            StartTheHallFight();
            Shooter.Freeze(true);
            // Collecting the Ring puts it in slot 2, next to the Zap in slot 1.
            Player.GetComponent<ToolUserPlayer>().CollectItem(Drinks.Get(Drinks.Ring));   // as a pickup does
            Play("right", "slot 2", "aim up", "confirm");   // the grunt beside the player: hit, weakened and pushed
            Assert.Contains($"sprite EffectIcon: WeakIcon at {Grunt.GetComponent<MapEntity>().GetTilePos()}", Look());
            // The Ring's hit took the grunt from 3 to 2; while it is weak, the Zap's one damage
            // counts double, 2, and leaves it at 0.
            ZapTheGrunt();
            Assert.Equal(0, Grunt.GetComponent<DamageHandlerEnemy>().GetHealth());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADrinkBreaksTheCrateAndTheDummyTakesTheHit()
        {
            Load();
            // After one step right, the Zap aimed two tiles left breaks the crate: its entity is
            // gone, and its tile is no longer solid.
            Play("right", "slot 1", "aim left", "aim left", "confirm");
            Assert.DoesNotContain(Look(), l => l.StartsWith("entity Crate"));
            Assert.False(Solid(Barracks.Crate));
            // Aiming three tiles up from the same place reaches the dummy, which shows health 99
            // after the hit.
            Play("aim up", "aim up", "aim up", "confirm");
            Assert.Contains("entity Dummy at (2, 1, 4) health 99", Look());
            Assert.Empty(Engine.Exceptions);
        }

        // ---- death and rewind ----

        [Fact]
        public void AtZeroHealthTheDeathSequenceRunsAndTheGameRewindsToTheFightsStartWithHealthAndDrinksRefilled()
        {
            Load();
            StartTheHallFight();
            Shooter.Freeze(true);
            ZapTheGrunt();
            // One Zap load is used up and one is left; the rewind later brings the count back to
            // 2.
            Assert.Equal(1, Player.GetComponentInChildren<DrinkSetupUi>().CurrAmmount);
            // At 1 health, the next enemy hit kills the player.
            Player.GetComponent<PlayerStats>().SetHealth(1);
            // The loop does not use Play, because Play asserts a return to Gameplay while a death
            // freezes the game; instead each step waits either for the next turn or for the
            // freeze, and the loop stops once the state leaves Gameplay.
            for (int step = 0; step < 12 && State == GameStates.Gameplay; step++)
            {
                waiting = false;
                Controls.Apply(step % 2 == 0 ? "up" : "down", "");
                Engine.RunUntil(() => waiting || State == GameStates.Freeze, 600);
            }
            Assert.Equal(GameStates.Freeze, State);
            Assert.Contains(Look(), l => l.StartsWith("sprite Threat(Clone)"));     // the killer's area blinks
            // At 3.1 seconds the death sequence still holds the freeze, and Gameplay returns
            // within 100 more steps.
            Engine.RunSeconds(3.1f);
            Assert.Equal(GameStates.Freeze, State);
            Assert.True(Engine.RunUntil(() => State == GameStates.Gameplay, 100));

            // The rewind gives back 4 health and 2 drink loads, puts the player on the hall
            // trigger's tile and the grunt back at 3 health, and leaves the door shut.
            Assert.Equal(4, Player.GetComponent<PlayerStats>().GetHealth());
            Assert.Equal(2, Player.GetComponentInChildren<DrinkSetupUi>().CurrAmmount);
            Assert.Equal(Barracks.HallTrigger, MapManager.instance.GetCurrentPlayerPos());   // where the fight's save was taken
            Assert.Equal(3, Grunt.GetComponent<DamageHandlerEnemy>().GetHealth());
            // The fight's start puts the enemies on their start tiles in a random order, so the
            // grunt may stand on either one.
            Assert.Contains(Grunt.GetComponent<MapEntity>().GetTilePos(), new[] { Barracks.GruntAt, Barracks.ShooterAt });
            Assert.False(HallDoor.IsOpen);
            Assert.Contains("image Heart4Full: HeartFull", Look());
            Assert.Empty(Engine.Exceptions);
        }
    }
}
