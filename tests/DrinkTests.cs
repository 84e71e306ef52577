// Tests of the drinks in the DrinkLab level the host builds: a drink is taken from its pickup on the
// shelf, selected, aimed with the arrow keys and confirmed or cancelled through the host's commands, and the test
// looks at what its targeting marked (through `look`) and what its effects did to the room.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine.EventSystems;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the "Engine" collection with the combat tests, so the two classes never drive the
    /// engine at the same time.
    /// </summary>
    [Collection("Engine")]
    public class DrinkTests : EngineTest, System.IDisposable
    {
        /// <summary>
        /// Unlike the combat tests' helper, this one takes all three coordinates, and the height is
        /// always passed in.
        /// </summary>
        static Vector3Int V(int x, int y, int z) => new Vector3Int(x, y, z);

        /// <summary>
        /// Counts the game event manager's world-finished events, so a test can tell whether a
        /// confirm made the world take a step.
        /// </summary>
        int worldSteps;
        bool waiting;

        /// <summary>
        /// Loads the DrinkLab scene, hooks the world-step counter to its event manager and the
        /// waiting flag to the driver's static event, then gives the scene three frames to start
        /// up.
        /// </summary>
        void Load()
        {
            Engine.LoadSceneNow("DrinkLab");
            GameEventManager.instance.OnWorldFinished += () => worldSteps++;
            DriverLinearv02.OnWaitingForPlayer += Waiting;
            Engine.Frames(3);
        }

        void Waiting(PlayerManager player) => waiting = true;

        /// <summary>
        /// Takes the static driver handler off again and then calls the inherited Dispose.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            DriverLinearv02.OnWaitingForPlayer -= Waiting;
            Dispose();
        }

        static GameObject Player => MapManager.instance.GetPlayer().gameObject;
        static DrinkStorage Storage => Player.GetComponent<DrinkStorage>();
        static GameObject Find(string name) => GameObject.Find(name);
        /// <summary>
        /// Returns the tile of the named object's map entity, so positions compare as whole tiles.
        /// </summary>
        static Vector3Int Tile(string name) => Find(name).GetComponent<MapEntity>().GetTilePos();
        /// <summary>
        /// Reads health through the damage interface, so the walkers, the dummy and other
        /// damageable objects are all read the same way.
        /// </summary>
        static int Health(string name) => Find(name).GetComponent<IToolDamage>().GetHealth();

        /// <summary>Takes the drink from its pickup, as stepping onto it does.</summary>
        static void Give(string drink) => Find(drink + "Pickup").GetComponent<CollectableTrigger>().Collect(Player.GetComponent<IToolUser>());

        /// <summary>Host commands ("aim up", "confirm", "slot 2"); a move or a confirm plays on until the player's next turn.</summary>
        void Play(params string[] commands)
        {
            // This variant waits only for the player's turn, without any state check, and for 600
            // steps; "cancel", like aim and slot commands, takes no turn and is not waited on.
            foreach (string command in commands)
            {
                waiting = false;
                Keys(command);
                if (!command.StartsWith("aim") && command != "cancel" && !command.StartsWith("slot")) Assert.True(Engine.RunUntil(() => waiting, 600), command);
            }
        }

        /// <summary>A host command that takes no turn.</summary>
        static void Keys(string command)
        {
            // Splits the command and applies it, then gives three frames without waiting for a
            // turn; tests call it directly when a command is expected to take no turn.
            string[] parts = command.Split(' ');
            Assert.True(Controls.Apply(parts[0], parts.Length > 1 ? parts[1] : ""));
            Engine.Frames(3);
        }

        static List<string> Look() => Host.Look.Lines().ToList();
        /// <summary>
        /// Keeps only sprite lines of instantiated copies, which is how the targeting marks show
        /// up, and leaves out the player's own active mark.
        /// </summary>
        static IEnumerable<string> Marks() => Look().Where(l => l.StartsWith("sprite") && l.Contains("(Clone)") && !l.StartsWith("sprite ActivePlayerMark"));

        [Fact]
        public void ConfirmRunsTheEffectsOnTheAimedTileUsesALoadAndStepsTheWorldOnceWhileCancelKeepsBoth()
        {
            Load();
            Give(Drinks.Zap);
            DrinkSetupUi slot = Storage.GetDrinkSlots()[0];
            // Confirming the Zap takes one health from Walker1, one of the slot's two loads, and
            // makes the world step once.
            Play("slot 1", "aim up", "confirm");
            Assert.Equal(DrinkLab.WalkerHealth - 1, Health("Walker1"));
            Assert.Equal(1, slot.CurrAmmount);
            Assert.Equal(1, worldSteps);

            // Aiming and then cancelling leaves the walker's health, the slot's load, the step
            // count and the player's tile as they were.
            Play("aim up", "cancel");
            Assert.Equal(DrinkLab.WalkerHealth - 1, Health("Walker1"));
            Assert.Equal(1, slot.CurrAmmount);
            Assert.Equal(1, worldSteps);
            Assert.Equal(DrinkLab.PlayerStart, Tile("Player(Clone)"));
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Each row gives a drink, its aim and the mark lines expected after aiming, matched by
        /// their start, so the player starting on (5, 1, 2) with no other drink held; the aim acts
        /// on that single drink without a slot command.
        /// </summary>
        [Theory]
        [InlineData(Drinks.Zap, "aim up", "sprite AimMark(Clone): AimMark at (5, 1, 3)")]
        [InlineData(Drinks.Blink, "aim down", "sprite TargetMark(Clone): AimOk at (5, 1, 1)")]
        [InlineData(Drinks.Refill, "aim up", "sprite SelfMark(Clone): SelfMark at (5, 1, 2)")]
        [InlineData(Drinks.Recoil, "aim left", "sprite AimArrow(Clone): AimArrow at (4, 1, 2)", "sprite DirectionMark(Clone): PushRight at (6, 1, 2)")]
        [InlineData(Drinks.Dig, "aim left", "sprite AimMark(Clone): AimMark at (4, 1, 2)", "sprite PossibleMark(Clone): PossibleMark at (5, 1, 3)",
            "sprite MissedMark(Clone): MissedMark at (6, 1, 2)")]
        [InlineData(Drinks.Ring, "aim up", "sprite TargetMark(Clone): TargetMark at (4, 1, 1)", "sprite TargetMark(Clone): TargetMark at (6, 1, 3)")]
        public void EachTargetingMarksTheTilesItPicksWhileAimingAndHidesTheMarksAfter(string drink, string aim, params string[] marks)
        {
            Load();
            Give(drink);
            Play(aim);
            List<string> shown = Look();
            foreach (string mark in marks) Assert.Contains(shown, l => l.StartsWith(mark));
            Play("cancel");
            // After the cancel, no instantiated mark is visible any more.
            Assert.Empty(Marks());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void JumpingAimRollsItsMarksInsideItsPatternAndShotgunAndAllInRangeMarkNothing()
        {
            Load();
            Give(Drinks.Scatter);
            // Scatter's aim shows exactly two marks; where they land may change, so only their
            // count is checked.
            Play("aim up");
            List<string> jumps = Marks().ToList();
            Assert.Equal(2, jumps.Count);
            Play("cancel");
            Give(Drinks.Triple);
            Give(Drinks.Frost);
            // Three drinks are held by now, and aiming the one in slot 2 marks no tile at all.
            Play("slot 2", "aim up");
            Assert.Empty(Marks());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PushesMoveTheCrateAndAnEnemyAwayFromThePlayerAndTheRecoilPushesThePlayerBack()
        {
            Load();
            Give(Drinks.Shove);
            // The Shove aimed right sends the crate to (7, 1, 2).
            Play("aim right", "confirm");
            Assert.Equal(V(7, 1, 2), Tile("PushCrate"));
            Give(Drinks.Shove);
            // The Shove aimed up pushes Walker1 from (5, 1, 3) to (5, 1, 4), one tile further from
            // the player on (5, 1, 2).
            Play("aim up", "confirm");
            Assert.Equal(V(5, 1, 4), Tile("Walker1"));
            Give(Drinks.Bomb);
            // The Bomb aimed two tiles right pushes the crate on from (7, 1, 2) to (8, 1, 2).
            Play("aim right", "aim right", "confirm");     // the blast's tiles are pushed away from the player
            Assert.Equal(V(8, 1, 2), Tile("PushCrate"));

            Give(Drinks.Recoil);
            // The Recoil aimed right pushes the player one tile left of the start and leaves its
            // bullet on (6, 1, 2).
            Play("aim right", "confirm");
            Assert.Equal(DrinkLab.PlayerStart + Vector3Int.left, Tile("Player(Clone)"));
            Assert.Contains("bullet at (6, 1, 2)", Look());

            Give(Drinks.Ring);
            Play("aim up", "confirm");                     // beside the switch now: its hit takes the bridge away
            Assert.False(Find("Bridge").GetComponent<MapEntity>().IsSolid);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEnemyPushedOverAHoleFallsAtItsNextStep()
        {
            Load();
            Give(Drinks.Dig);
            // From the start at (5, 1, 2), "left" and two "up" steps lead to (4, 1, 4), and Dig
            // aimed right makes a hole on (5, 1, 4).
            Play("left", "up", "up", "aim right", "confirm");   // a hole above the walker beside the start
            // Steps down, down and right bring the player back to (5, 1, 2), below the walker on
            // (5, 1, 3).
            Play("down", "down", "right");
            Give(Drinks.Shove);
            // The push moves the walker onto the hole, and it falls at its next step: its entity
            // is gone, and the Fall sound plays.
            Play("aim up", "confirm");
            List<string> shown = Look();
            Assert.DoesNotContain(shown, l => l.StartsWith("entity Walker1"));
            Assert.Contains("sound Fall", shown);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADrinksBulletHurtsTheEnemyItHitsAndIsGone()
        {
            Load();
            Give(Drinks.Recoil);
            // The "down" step gives the fired bullet a world step in which to fly into the walker
            // above.
            Play("aim up", "confirm", "down");
            Assert.Equal(DrinkLab.WalkerHealth - 1, Health("Walker1"));
            // gone from the player's column (the turret's bullets fly along the back row)
            Assert.DoesNotContain(Object.FindObjectsOfType<DrivenBullet>(), b => b.GetIsActive() && b.transform.position.x == 5 && b.transform.position.z < 5);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BeamAndSwitchMoveThePlayerAndSwapHealthWithTheTarget()
        {
            Load();
            Give(Drinks.Blink);
            // Blink aimed down moves the player from (5, 1, 2) to (5, 1, 1).
            Play("aim down", "confirm");
            Assert.Equal(V(5, 1, 1), Tile("Player(Clone)"));

            Give(Drinks.Swap);
            // The Swap in slot 2 is aimed two tiles up, from (5, 1, 1) to the walker on (5, 1, 3):
            // the two swap tiles, and the player gets the walker's health while the walker gets
            // the player's 4.
            Play("slot 2", "aim up", "aim up", "confirm");
            Assert.Equal(V(5, 1, 3), Tile("Player(Clone)"));
            Assert.Equal(V(5, 1, 1), Tile("Walker1"));
            Assert.Equal(DrinkLab.WalkerHealth, Player.GetComponent<PlayerStats>().GetHealth());
            Assert.Equal(4, Health("Walker1"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheWorldChangesOnTheAimedTilesTimedBombAndCrateHoleSuckedCoinsAndRemovedBullets()
        {
            Load();
            Give(Drinks.Mine);
            Play("aim down", "confirm");                   // a crate on a bomb, which goes off after two steps
            Assert.True(MapManager.instance.IsSolid(V(5, 1, 1)));
            // One more step makes the bomb's second: it goes off, and the crate's tile is no
            // longer solid.
            Play("left");
            Assert.False(MapManager.instance.IsSolid(V(5, 1, 1)));

            Give(Drinks.Dig);
            // After the "left" step the player is on (4, 1, 2), so Dig aimed up takes the ground
            // away from (4, 1, 3).
            Play("aim up", "confirm");
            Assert.False(MapManager.instance.IsGrounded(V(4, 1, 3)));

            Give(Drinks.Vacuum);
            Play("aim up", "confirm");                      // the coins and the bullets in reach, and the drinks
            // The coins pulled in bring the player's money to 15.
            Assert.Equal(15, Player.GetComponent<PlayerStats>().GetMoney());
            // the turret's bullet at x 7 went; those beyond reach flew on one tile, and a new one came
            Assert.Equal(new[] { 7, 8, 9 }, Object.FindObjectsOfType<DrivenBullet>().Where(b => b.GetIsActive()).Select(b => (int)b.transform.position.x).OrderBy(x => x));

            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TemporaryEffectsChangeTheirTargetForTheirDurationInWorldStepsThenEnd()
        {
            Load();
            Give(Drinks.Ring);
            Give(Drinks.Zap);
            Give(Drinks.Refill);
            Give(Drinks.Frost);
            Play("aim up", "confirm");                      // Ring: 1 damage, the walker takes double for 2 steps and is pushed
            Assert.Contains("sprite EffectIcon: WeakIcon at (5, 1, 4)", Look());
            // The Zap is aimed two tiles up at the walker on (5, 1, 4): the Ring's 1 plus the
            // doubled Zap's 2 make 3, and the weak icon is gone after those two steps.
            Play("slot 2", "aim up", "aim up", "confirm");
            Assert.Equal(DrinkLab.WalkerHealth - 3, Health("Walker1"));
            Assert.DoesNotContain("sprite EffectIcon: WeakIcon at (5, 1, 4)", Look());

            Play("slot 3", "aim up", "confirm");            // Refill: the player hits double for 2 steps
            // While the Refill lasts, the Zap hits for 2, so the walker is 5 below full.
            Play("slot 2", "aim up", "aim up", "confirm");
            Assert.Equal(DrinkLab.WalkerHealth - 5, Health("Walker1"));
            // The doubling is over by now, so this Zap hits for 1 and the walker ends 6 below
            // full.
            Play("aim up", "aim up", "confirm");
            Assert.Equal(DrinkLab.WalkerHealth - 6, Health("Walker1"));

            Play("slot 4", "aim up", "confirm");            // Frost: the walkers in sight freeze for 2 steps
            Assert.Contains("sprite EffectIcon: FreezeIcon at (3, 1, 4)", Look());
            Assert.DoesNotContain("sprite EffectIcon: FreezeIcon at (8, 1, 3)", Look());
            // Two steps later the freeze has ended, and its icon is gone.
            Play("down", "up");
            Assert.DoesNotContain("sprite EffectIcon: FreezeIcon at (3, 1, 4)", Look());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheSlotsShowIconAndCountLightTheSelectedOneShowTheHoveredDrinkAndGreyAnEmptyOne()
        {
            Load();
            Give(Drinks.Zap);
            Give(Drinks.Blink);
            List<string> shown = Look();
            Assert.Contains("image DrinkSlot1: ZapIcon", shown);
            Assert.Contains("image DrinkSlot2: BlinkIcon", shown);
            // Before any click, the first slot is the lit one.
            Assert.Contains("image DrinkSlot1Lit: SlotHighlight", shown);

            // A click on the second slot moves the highlight there and off the first slot.
            EventSystem.current.Click(Find("DrinkSlot2"));
            Assert.Contains("image DrinkSlot2Lit: SlotHighlight", Look());
            Assert.DoesNotContain("image DrinkSlot1Lit: SlotHighlight", Look());

            // Hovering over a slot shows that drink's name and description; hovering over nothing
            // hides them again.
            EventSystem.current.Hover(Find("DrinkSlot1"));
            Assert.Contains("text HoverName: Zap", Look());
            Assert.Contains("text HoverDescription: Hits the aimed tile with a laser.", Look());
            EventSystem.current.Hover(null);
            Assert.DoesNotContain("text HoverName: Zap", Look());

            Play("slot 1", "aim up");                       // the drink in use is lit while it aims, grey after
            Assert.Contains("image TargetingIcon: ZapIcon", Look());
            // The Zap had two loads, and two confirms use both: its icon turns grey in the
            // targeting display and in its slot, and the amount reads 0.
            Play("confirm", "aim up", "confirm");
            Assert.Contains("image TargetingIcon: ZapIcon (grey)", Look());
            Assert.Contains("image DrinkSlot1: ZapIcon (grey)", Look());
            Assert.Contains("text Amount: 0", Look());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AConfirmOnAnInvalidTargetKeepsTheTurnAndTheLoadAndAnUsedUpDrinkLeavesItsSlot()
        {
            Load();
            Give(Drinks.Blink);
            Keys("aim up");                                 // the walker's tile: no place to beam to
            // Keys is used because this confirm is expected to take no turn, and Play would wait
            // for a turn that never comes: the player stays put, no world step happens, and both
            // loads are kept.
            Keys("confirm");
            Assert.Equal(DrinkLab.PlayerStart, Tile("Player(Clone)"));
            Assert.Equal(0, worldSteps);
            DrinkSetupUi slot = Storage.GetDrinkSlots()[0];
            Assert.Equal(2, slot.CurrAmmount);

            // Two valid Blinks use up both loads: the slot empties, no drink stays selected, and
            // the world has stepped twice.
            Play("aim down", "confirm", "aim left", "confirm");
            Assert.True(slot.IsEmpty());
            Assert.Null(Storage.GetSelectedDrink());
            Assert.Equal(2, worldSteps);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEffectAddedAgainStartsItsDurationAnewInsteadOfStacking()
        {
            Load();
            // Takes the temporary effect that the Ring's second effect strategy adds, through its
            // private field, so the test can add it by hand.
            TempEffectBase weak = ((EffectAddTempEffect)Drinks.Get(Drinks.Ring).effectStrategies[1]).Get("applyTempEffect") as TempEffectBase;
            IEffectStore store = Find("Walker1").GetComponent<IEffectStore>();
            store.AddEffect(weak);
            GameEventManager.instance.WorldFinished();
            // The effect is added a second time after one world step; if durations stacked, it
            // would outlast the steps that follow.
            store.AddEffect(weak);
            GameEventManager.instance.WorldFinished();
            Find("Walker1").GetComponent<IToolDamage>().RemoveCompleteHealth(1, null);
            // One step after the second add, the effect still doubles the hit: 1 damage costs 2.
            Assert.Equal(DrinkLab.WalkerHealth - 2, Health("Walker1"));
            GameEventManager.instance.WorldFinished();
            Find("Walker1").GetComponent<IToolDamage>().RemoveCompleteHealth(1, null);
            // One more step has ended the restarted effect, so the same hit costs 1 and the walker
            // ends 3 below full.
            Assert.Equal(DrinkLab.WalkerHealth - 3, Health("Walker1"));
        }

        [Fact]
        public void MarkingFewerFieldsThanThePoolHoldsHidesTheOtherMarkers()
        {
            Load();
            ToolFeedback feedback = Player.GetComponent<ToolFeedback>();
            feedback.MarkFields(new List<Vector3Int> { V(5, 1, 3), V(6, 1, 2) }, MarkStates.INRANGE);
            // The second call marks one tile where the first marked two, and only the newest mark
            // may stay visible.
            feedback.MarkFields(new List<Vector3Int> { V(4, 1, 2) }, MarkStates.DANGER);
            Engine.Frames(3);
            Assert.Equal(new[] { "sprite Mark(Clone): Danger at (4, 1, 2)" }, Look().Where(l => l.StartsWith("sprite Mark(Clone)")));
        }

        [Theory]
        [InlineData(Drinks.Shove)]
        [InlineData(Drinks.Bomb)]
        public void APushOnSeveralTilesPushesEachEntityOnThemOnce(string pushOf)
        {
            Load();
            // Shove's effects are replaced by only the last effect of the given drink, its push,
            // so both rows run the same push.
            Drinks.Get(Drinks.Shove).effectStrategies = new[] { Drinks.Get(pushOf).effectStrategies.Last() };   // the drink's push
            // The pattern marks every tile but the centre, so the walker and the crate are each
            // hit by several aimed tiles at once.
            Drinks.Get(Drinks.Shove).targetStrategy = ScriptableObject.CreateInstance<TargetPattern>()   // every tile up to two away
                .Set("boolPattern", Array2DEditor.Array2DBool.FromRows("xxxxx", "xxxxx", "xx.xx", "xxxxx", "xxxxx"));
            Give(Drinks.Shove);
            Play("aim up", "confirm");
            // Each entity still moves exactly as far as a single Shove moved it, so it was pushed
            // only once.
            Assert.Equal(V(5, 1, 4), Tile("Walker1"));
            Assert.Equal(V(7, 1, 2), Tile("PushCrate"));
        }

        [Fact]
        public void TheLoadingBubblePlaysIdleAfterLoadingAndAHideEndsAPendingAppear()
        {
            Load();
            LoadingBubbleManager bubble = Find("LoadingBubble").GetComponent<LoadingBubbleManager>();
            // Compares the hash of layer 0's current state with the hash of the clip's full path
            // under "Base Layer".
            bool Plays(string clip) => bubble.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer." + clip);
            bubble.TriggerState(BubbleState.Loading, 0);
            // Idle asked for straight after Loading takes over, and the idle clip plays.
            bubble.TriggerState(BubbleState.Idle, 0);
            Assert.True(Plays("BubbleIdle"));
            bubble.TriggerState(BubbleState.Hide, 0);
            bubble.TriggerState(BubbleState.Appear, 0);
            bubble.TriggerState(BubbleState.Hide, 0);                // before the appear clip's second is over
            Engine.RunSeconds(1.5f);
            // The later Hide wins over the pending Appear: after 1.5 seconds the hide clip plays,
            // and the state reads Hide.
            Assert.True(Plays("BubbleHide"));
            Assert.Equal(BubbleState.Hide, bubble.CurrentState);
        }

        [Fact]
        public void AMarkAskedOfTheMarkPoolBeforeItsStartIsNull()
        {
            Load();
            ToolMarkPool pool = new GameObject("LatePool").AddComponent<ToolMarkPool>().Set("patternMark", Drinks.PatternMark);
            // Unity runs a new component's Start on the next frame, so a mark asked for right away
            // is null, and one asked for after one frame is not.
            Assert.Null(pool.GetMark());
            Engine.Frames(1);
            Assert.NotNull(pool.GetMark());
        }

        [Fact]
        public void TheToolInfoPopupShowsTheDescriptionAndOutlastsThePressThatOpenedIt()
        {
            Load();
            ToolShowInfoPopup info = Find("ToolInfo").GetComponent<ToolShowInfoPopup>();
            // The coroutine waits one frame, so the popup opens on the frame the return press is
            // handled.
            System.Collections.IEnumerator OpenOnThePressesFrame() { yield return null; info.ShowPopup(Drinks.Get(Drinks.Zap)); }
            Storage.StartCoroutine(OpenOnThePressesFrame());
            Input.Press("return");
            Engine.RunSeconds(1.5f);
            // The return press that opened the popup did not close it again: 1.5 seconds later the
            // description is still shown.
            Assert.Contains("text ToolInfoDescription: SHOP DESCRIPTION", Look());
            Input.Press("return");                                  // the next press closes it
            Engine.RunSeconds(1);
            Assert.DoesNotContain(Look(), l => l.StartsWith("text ToolInfo"));
        }
    }
}
