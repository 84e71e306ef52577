// Tests of pickups, doors, switches, loot and the level triggers in the Vault and Traps levels the host
// builds: the player walks, interacts and looks through the host's commands, and the tests check what the game's
// own components hold afterwards.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit never runs classes of the same named collection in parallel, so tests of this
    /// collection do not drive the engine at the same time.
    /// </summary>
    [Collection("Engine")]
    public class VaultTests : EngineTest, System.IDisposable
    {
        /// <summary>
        /// Set by DriverLinearv02.OnWaitingForPlayer when the player's turn comes round; Play
        /// clears it before each command and waits for it to be set again.
        /// </summary>
        bool waiting;

        void Load(string scene)
        {
            Engine.LoadSceneNow(scene);
            Engine.Frames(3);
        }

        void Waiting(PlayerManager player) => waiting = true;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test subscribes once, and Dispose
        /// unsubscribes before the next one.
        /// </summary>
        public VaultTests() => DriverLinearv02.OnWaitingForPlayer += Waiting;

        void System.IDisposable.Dispose()
        {
            DriverLinearv02.OnWaitingForPlayer -= Waiting;
            // The explicit interface method cannot be reached by an unqualified call, so this runs
            // the inherited Dispose.
            Dispose();
        }

        static GameObject Player => MapManager.instance.GetPlayer().gameObject;
        static Vector3Int Tile => MapManager.instance.GetCurrentPlayerPos();
        static PlayerStats Stats => Player.GetComponent<PlayerStats>();
        static GameObject Find(string name) => GameObject.Find(name);
        /// <summary>
        /// A pickup counts as taken while its CollectableTrigger is inactive; its object must still
        /// exist, or Find yields null and the call throws.
        /// </summary>
        static bool Taken(string pickup) => !Find(pickup).GetComponent<CollectableTrigger>().GetIsActive();
        static List<string> Look() => Host.Look.Lines().ToList();

        /// <summary>Host commands; each plays on until the player's next turn (half a second at most for an interaction).</summary>
        void Play(params string[] commands)
        {
            foreach (string command in commands)
            {
                waiting = false;
                // A click line goes through the host's own command reader with its output thrown
                // away, and it takes no turn, so nothing waits for one.
                if (command.StartsWith("click")) { Program.Commands(new System.IO.StringReader(command), new System.IO.StringWriter()); continue; }
                string[] parts = command.Split(' ');
                // Splits a command into its name and at most one argument; a command the controls
                // refuse fails the test, with the command as the message.
                Assert.True(Controls.Apply(parts[0], parts.Length > 1 ? parts[1] : ""), command);
                // An interaction is given at most 25 and is not asserted, because most
                // interactions end no turn; any other command must reach the next turn within 600.
                if (command == "interact") Engine.RunUntil(() => waiting, 25);   // most uses end no turn
                else Assert.True(Engine.RunUntil(() => waiting, 600), command);
            }
        }

        /// <summary>A move into something solid only turns the player, and takes no turn.</summary>
        static void Face(string direction)
        {
            Controls.Apply(direction, "");
            // Three frames are enough for the turn to face the new way, since there is no next
            // turn to wait for.
            Engine.Frames(3);
        }

        static string[] Times(int n, string command) => Enumerable.Repeat(command, n).ToArray();

        /// <summary>From the Vault's start along the front row onto the shock.</summary>
        static readonly string[] FrontRow = Times(10, "right");

        /// <summary>From the hoarder's tile to the save point, across the moat on the platform, and to the lever door.</summary>
        static readonly string[] ToTheFarBank = Times(5, "left").Concat(new[] { "interact", "up", "up", "right" }).ToArray();

        [Fact]
        public void SteppingOntoPickupsCollectsEachKindAndLeavesWhatCannotBeTaken()
        {
            Load(Vault.Scene);
            // The cell count before the walk, so the brain pickup can be checked as exactly one
            // more.
            int cells = Player.GetComponent<UpgradeStorage>().SpaceAvailable;
            Play("right");
            // Health starts at 4 here: the spikes take one and the heart piece adds one LP.
            Assert.Equal(3, Stats.GetHealth());                 // the spikes hurt
            Play("right");
            Assert.Equal(1, Stats.GetCurrentHealthLP());        // the heart piece
            // Set to 2 at 3 of 4 health, more than is missing, the heart still heals to 4 and is
            // taken.
            Loot.Get(Loot.Heart).CollectStrategy.Set("healthToAdd", 2);
            Play("right");
            Assert.Equal(4, Stats.GetHealth());                 // a heart of more than is missing heals to full, and is taken
            // At full health the spare heart stays; the money and XP pickups along the way leave 5
            // of each.
            Play("right", "right", "right", "right", "right");
            Assert.False(Taken("SpareHeart"));                  // full health: it stays
            Assert.Equal(5, Stats.GetMoney());
            Assert.Equal(5, Stats.GetXP());
            Assert.Equal(cells + 1, Player.GetComponent<UpgradeStorage>().SpaceAvailable);
            Play("right");
            Assert.Same(Drinks.Get(Drinks.Zap), Player.GetComponent<DrinkStorage>().GetDrinkSlots()[0].Tool);
            Play("right");
            Assert.False(Taken("SpareZap"));                    // already owned: it stays
            foreach (string pickup in new[] { "HeartPiece", "Heart", "Coin", "Gem", "Brain", "Zap" }) Assert.True(Taken(pickup), pickup);

            List<string> look = Look();
            // Only the spare bottle at (9, 1, 0) is still drawn; the one taken at (8, 1, 0) is
            // gone.
            Assert.Contains("image ItemCollectedImage: ZapBottle", look);
            Assert.Contains("sprite Bottle: ZapBottle at (9, 1, 0)", look);
            Assert.DoesNotContain("sprite Bottle: ZapBottle at (8, 1, 0)", look);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ALeverRestoredOpenOpensItsDoorAndALeverWithAnEmptySlotStillMovesItsDoor()
        {
            Load(Vault.Scene);
            var lever = Find("DoorLever").GetComponent<JalveNor.Interactables.InteractableDoorTrigger>();
            // Restoring false gives the lever's open state: its door is not solid and it shows
            // LeverOn.
            lever.RestorePersistentState(false);                // a save of the lever pulled open
            Assert.False(MapManager.instance.IsSolid(Vault.LeverDoor));
            Assert.Contains("sprite DoorLever: LeverOn at (6, 1, 5)", Look());

            // An empty first slot is put in front of the lever's first door; pulling the lever
            // below must still close that door.
            lever.Set("doorElements", new[] { null, ((Door[])lever.Get("doorElements"))[0] });
            Play(Times(5, "right"));
            // Along the same path as ToTheFarBank, from the coin across the moat to the lever,
            // then interacting with it.
            Play("up", "interact", "up", "up", "right", "interact");
            Assert.True(MapManager.instance.IsSolid(Vault.LeverDoor));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheKeyDoorOpensWithItsKeyWhichItUsesUpAndTheLeverOpensAndClosesItsDoor()
        {
            Load(Vault.Scene);
            Play(Times(5, "right"));                            // the coin pays for the key
            Play("up", "interact", "up", "up", "right");
            MapManager map = MapManager.instance;
            Play("interact");
            Assert.False(map.IsSolid(Vault.LeverDoor));
            // While the lever door is open, its sprite is gone from the printout as well.
            Assert.DoesNotContain(Look(), l => l.StartsWith("sprite LeverDoor"));
            Play("interact");
            Assert.True(map.IsSolid(Vault.LeverDoor));

            // Without a key the player stays on the tile right of the door and is told which key
            // is needed.
            Play("left", "left", "interact");
            Assert.Equal(Vault.KeyDoor + Vector3Int.right, Tile);
            Assert.True(map.IsSolid(Vault.KeyDoor));
            Assert.Contains("text PopUpLabel: You need a blueKey to open this door.", Look());
            Face("up");
            // The shop lies above; its first item is the blue key.
            Play("interact", "click ShopItem1", "click ExitShop");
            KeyStorage keys = Player.GetComponent<KeyStorage>();
            Assert.True(keys.HasKey(KeyEnums.blueKey));
            Face("left");
            // Opening the door uses the key up, so the player no longer holds it.
            Play("interact");
            Assert.False(map.IsSolid(Vault.KeyDoor));
            Assert.False(keys.HasKey(KeyEnums.blueKey));
            Assert.Contains("text PopUpLabel: blueKey used", Look());
            Play("left", "left", "left");
            Assert.Equal(8, Stats.GetMoney());                  // 5 - 2 for the key + a coin of the treasury
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SwitchesToggleTheLampsAndThePlatformWhichThePlayerRidesAcrossTheMoat()
        {
            Load(Vault.Scene);
            Play(FrontRow);
            Play("up", "left", "left", "left", "interact");
            // Two lamp sprites after the first interaction, none after the second.
            Assert.Equal(2, Look().Count(l => l.StartsWith("sprite Lamp: Lamp")));
            Play("interact");
            Assert.Equal(0, Look().Count(l => l.StartsWith("sprite Lamp: Lamp")));

            // the platform goes back and forth while its lever is on and stands still while it is off
            Transform block = Find("PlatformBlock").transform;
            Play("left", "left", "interact", "right");
            // Positions are rounded because the block moves smoothly between tiles.
            Assert.Equal(Vault.Platform + Vector3Int.forward, Vector3Int.RoundToInt(block.position));
            // With the lever turned off the block stands still at its start tile.
            Play("left", "interact", "left", "right");
            Assert.Equal(Vault.Platform, Vector3Int.RoundToInt(block.position));

            Play("interact", "up");                             // onto the platform, which carries the player over
            Transform platform = Find("Platform").transform;
            Assert.Equal(Vault.Platform + new Vector3Int(0, 1, 1), Tile);
            // While riding, the player is a child of the platform; stepping off ends that.
            Assert.Same(platform, Player.transform.parent);
            Play("up");
            Assert.Equal(Vault.Platform + new Vector3Int(0, 1, 2), Tile);
            Assert.NotSame(platform, Player.transform.parent);
            Assert.Equal(Vault.Platform, Vector3Int.RoundToInt(block.position));   // it goes on back without the player
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheLootBoxGivesItsLootOnceAndTheHoarderDropsItsLootOnDeath()
        {
            Load(Vault.Scene);
            Play(Times(9, "right"));
            // Seeding Unity's Random fixes the hoarder's drop roll, so seed 3 gives a drop;
            // Single() fails unless exactly one pooled pickup is active.
            Random.InitState(3);
            Play("right");                                      // the shock fells the hoarder beside it
            Assert.DoesNotContain(Look(), l => l.StartsWith("entity Hoarder"));
            CollectableTrigger drop = Pool.instance.GetComponentsInChildren<CollectableTrigger>().Single(c => c.GetIsActive());
            // The drop moves for up to a second before it settles on the hoarder's tile; its item
            // comes from loot bag 0.
            Engine.RunSeconds(1);
            Assert.Equal(Vault.Hoarder, Vector3Int.RoundToInt(drop.transform.position));
            Assert.Contains(drop.ItemToGet, Loot.Library.GetLootBagItems(0).thingsInBag);
            Play("up");
            Assert.False(drop.GetIsActive());

            Play(ToTheFarBank);
            Play("interact", "right", "right");
            Random.InitState(5);
            // Seed 5 fixes what the box gives; once opened, the box tile is no longer solid.
            Play("interact");
            Assert.False(MapManager.instance.IsSolid(Vault.LootBox));
            CollectableTrigger loot = Pool.instance.GetComponentsInChildren<CollectableTrigger>().Single(c => c.GetIsActive());
            Play("interact");                                   // an opened box gives nothing more
            Assert.Single(Pool.instance.GetComponentsInChildren<CollectableTrigger>(), c => c.GetIsActive());
            Play("right", "up");
            // If the pickup is still active, the message names its item.
            Assert.False(loot.GetIsActive(), loot.ItemToGet.name);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EachTriggerDoesItsJobWhenThePlayerEntersIt()
        {
            Load(Traps.Scene);
            Play("right");
            Image flash = Find("Flash").GetComponent<Image>();
            bool flashed = false;
            waiting = false;
            Controls.Apply("right", "");
            // The flash may last only part of a turn, so it is polled every frame and |= keeps it
            // once seen; the loop stops at the player's next turn.
            Engine.RunUntil(() => (flashed |= flash.enabled && flash.color.a > 0) && waiting, 600);
            Assert.True(flashed);
            Play("right");
            Assert.True(Find("Gong").GetComponent<Animator>().GetBool("Drama"));
            Play("right");
            Assert.True(MapManager.instance.IsGrounded(Traps.Bridge));
            Assert.Contains("sprite BridgeVisuals: Bridge at (5, 0, 0)", Look());
            Play("right", "right");
            Assert.Contains("sprite StepVisuals: Step at (7, 0, 0)", Look());
            Play("right");
            // This step shows the guard still inactive; the next wakes the guard but not the
            // sentry, and the one after wakes every entity.
            Assert.Contains(Look(), l => l.StartsWith("entity Guard") && l.EndsWith("inactive"));
            Play("right");
            Assert.Contains(Look(), l => l.StartsWith("entity Guard") && !l.EndsWith("inactive"));
            Assert.Contains(Look(), l => l.StartsWith("entity Sentry") && l.EndsWith("inactive"));
            Play("right");
            Assert.DoesNotContain(Look(), l => l.EndsWith("inactive"));
            Play("right");
            Assert.Equal(Traps.RoomArrival, Tile);
            Play("up", "up", "right", "right");
            Assert.Equal(Traps.HallArrival, Tile);
            // The hall's exit door is shut on arrival and opens after one step left; the last
            // steps end in the game-over screen.
            Assert.True(MapManager.instance.IsSolid(Traps.ExitDoor));
            Play("left");
            Assert.False(MapManager.instance.IsSolid(Traps.ExitDoor));
            Play("left", "left", "up", "up");
            Assert.Equal(GameStates.GameOverScreen, StateManager.instance.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APlateSetForShotsTakesThePlayersShotButNotAnEnemysNorAnEnemyStandingOnIt()
        {
            Load(Traps.Scene);
            TriggerBase gong = Find("GongPlate").GetComponent<TriggerBase>();
            // The guard stands on the plate while an enemy's shot lands there, and nothing
            // triggers; the player's shot to the same tile does trigger it.
            Find("Guard").transform.position = Traps.Gong;
            Pool.instance.GetEnemyBullet().Init(Vector3Int.zero, Traps.Gong, true, "Guard", new BulletStats());
            Engine.Frames(2);
            Assert.False(gong.WasTriggered());
            Pool.instance.GetPlayerBullet().Init(Vector3Int.zero, Traps.Gong, false, "Player", new BulletStats());
            Engine.Frames(2);
            Assert.True(gong.WasTriggered());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AFallOrDeathAfterASavePointRewindsToItAndTheProgressSaveOutlivesARestart()
        {
            // the fall into the Vault's moat: back on the save point; what is not temp-saved stays as it is
            Load(Vault.Scene);
            Play(FrontRow);
            Play("up", "left", "left", "left", "left", "left");
            Assert.Equal(Vault.SavePoint, Tile);
            // The lamps are lit after the save, and the step up then leads into the moat.
            Play("right", "right", "interact", "left");         // the lamps lit after the save
            waiting = false;
            Controls.Apply("up", "");
            // The rewind ends once the next turn comes round in gameplay on the save point; the
            // coin, the money and the lit lamps are unchanged by it.
            Assert.True(Engine.RunUntil(() => waiting && StateManager.instance.CurrentState == GameStates.Gameplay && Tile == Vault.SavePoint, 600));
            Assert.True(Taken("Coin"));
            Assert.Equal(5, Stats.GetMoney());
            Assert.Equal(2, Look().Count(l => l.StartsWith("sprite Lamp: Lamp")));

            // the crusher after the Traps' save point: the bridge shown since is hidden again
            Load(Traps.Scene);
            Play(Times(6, "right"));
            Assert.True(MapManager.instance.IsGrounded(Traps.Bridge));
            waiting = false;
            Controls.Apply("up", "");
            // After the crusher the bridge shown since the save is hidden again and health is back
            // to 4.
            Assert.True(Engine.RunUntil(() => waiting && StateManager.instance.CurrentState == GameStates.Gameplay && Tile == Traps.SavePoint, 600));
            Assert.False(MapManager.instance.IsGrounded(Traps.Bridge));
            Assert.Equal(4, Stats.GetHealth());

            // the Vault's coin taken and the stage left through its exit is saved; a restart keeps that, not the gem taken since
            Load(Vault.Scene);
            Play(Times(5, "right"));
            Play("up", "interact", "up", "up", "right", "interact", "right", "right", "right", "right");
            // The coin is taken and the stage left through its exit before the level-select button
            // is pressed.
            Find("LevelSelect").GetComponent<Button>().Press();
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Assets.LevelSelect, 600));
            Load(Vault.Scene);
            Assert.True(Taken("Coin"));
            Assert.False(Taken("Gem"));
            Play(Times(6, "right"));
            Assert.True(Taken("Gem"));
            Play(Times(6, "left"));
            Controls.Apply("up", "");
            // MapManager.instance and Find("Gem") are checked first so that the tile and the gem
            // are read only once the restarted scene exists; the gem is back, but the coin stays
            // taken.
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Vault.Scene && MapManager.instance && Tile == Vault.Start && Find("Gem") && !Taken("Gem"), 600));
            Assert.True(Taken("Coin"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheHoarderDropsLootAtAboutFortyInAHundredDeaths()
        {
            Load(Vault.Scene);
            Random.InitState(1);
            DamageHandlerEnemy hoarder = Find("Hoarder").GetComponent<DamageHandlerEnemy>();
            // With seed 1 the 200 deaths always give the same count, and 60 to 100 drops is 30 to
            // 50 in a hundred.
            for (int i = 0; i < 200; i++) hoarder.TriggerDeath();
            int drops = Pool.instance.GetComponentsInChildren<CollectableTrigger>().Count(c => c.GetIsActive());
            Assert.InRange(drops, 60, 100);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APopupThatWaitsForAClickOutlastsThePressThatOpenedIt()
        {
            Load("Vault");
            // Yielding once opens the popup on the frame in which Return is pressed, so the check
            // is that this same press does not close it; the second press does.
            System.Collections.IEnumerator OpenOnThePressesFrame() { yield return null; PopUpText.instance.ShowPopup("Read me", 2, null, true); }
            PopUpText.instance.StartCoroutine(OpenOnThePressesFrame());
            Input.Press("return");
            Engine.Frames(3);
            Assert.Contains("text PopUpLabel: Read me", Look());
            Input.Press("return");
            Engine.Frames(2);
            Assert.DoesNotContain("text PopUpLabel: Read me", Look());
        }
    }
}
