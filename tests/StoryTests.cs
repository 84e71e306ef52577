// Tests of the story parts through the host: the StoryWalk level's cutscenes, dialogue, narration, hints
// and timeline, and the hint windows every level's HUD holds, read back with `look` and from the game's state.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test loads its own scene and drives it only through host commands, simulated keys and
    /// stepping of frames or game time. It then checks what `look` prints or what the game's
    /// components hold. Most tests end by asserting that Engine.Exceptions is empty, so an
    /// exception raised anywhere during the run fails them.
    /// </summary>
    public class StoryTests : EngineTest
    {
        /// <summary>Loads the scene as the host does (StoryWalk's level-load cutscene skipped with the S key).</summary>
        static void Load(string scene)
        {
            // Three frames let the level start's own state change happen before the test acts;
            // only StoryWalk opens with a cutscene, so only there is S pressed to get back to
            // play.
            Engine.LoadSceneNow(scene);
            Engine.Frames(3);
            if (scene == "StoryWalk") Skip();
        }

        /// <summary>The cutscenes' skip key, S, as `key s` presses it.</summary>
        static void Skip()
        {
            // The tenth of a second after the press lets the cutscene see the key and close before
            // the caller reads the state.
            Input.Press("s");
            Engine.RunSeconds(0.1f);
        }

        /// <summary>Types host commands (moves, confirm, cancel, interact, s …), each followed by the game time it
        /// takes: a move a turn, anything else a moment; then returns what `look` prints.</summary>
        static string Type(params string[] commands)
        {
            foreach (string command in commands)
            {
                Controls.Apply(command, "");
                // A command counts as a move only if it is longer than one letter and is a
                // substring of "updownleftright": "left" gets 0.6 s, a turn, while "e" gets 0.1 s
                // although the string holds it, and "interact" or "confirm" get 0.1 s.
                Engine.RunSeconds(command.Length > 1 && "updownleftright".Contains(command) ? 0.6f : 0.1f);
            }
            return Look();
        }

        /// <summary>
        /// Joining with newlines lets Contains match a part of any one line, and lets a regex with
        /// [^\n]* stay within a single entity's line.
        /// </summary>
        static string Look() => string.Join("\n", Host.Look.Lines());
        static GameStates State => StateManager.instance.CurrentState;
        /// <summary>
        /// Every tile the tests name lies at height 1, the height the printed entity positions
        /// show.
        /// </summary>
        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);
        static GameObject Player => MapManager.instance.GetPlayer().gameObject;
        static Vector3Int Tile => MapManager.instance.GetCurrentPlayerPos();
        static void BeamTo(Vector3Int tile) => Player.GetComponent<PlayerMovementTileBased>().BeamTo(tile);
        /// <summary>
        /// Takes the first cutscene of type T in the scene, so it needs exactly the one the test
        /// means to exist there, and reads its hasBeenExecuted value.
        /// </summary>
        static bool Ran<T>() where T : CutsceneBase => (bool)Object.FindObjectOfType<T>().Get("hasBeenExecuted");

        // ---- cutscenes ----

        [Fact]
        public void TheLevelLoadCutsceneShowsItsTextAndSkipEndsIt()
        {
            // Loaded without the Load helper so that the level-load cutscene is not skipped.
            Engine.LoadSceneNow("StoryWalk");
            Engine.Frames(3);                 // past the level start's own state change
            Assert.Equal(GameStates.Cutscene, State);
            Assert.Contains("text CutsceneLabel: Drücke W A S D um dich zu bewegen", Look());

            // One confirm moves the cutscene on by a single line.
            Assert.Contains("text CutsceneLabel: oder halte die linke Maustaste gedrückt!", Type("confirm"));
            // S ends the whole cutscene, not just its current line, and leaves the player on the
            // start tile.
            Skip();
            string skipped = Look();
            Assert.Equal(GameStates.Gameplay, State);
            Assert.DoesNotContain("CutsceneLabel", skipped);
            Assert.True(Ran<CS_Controls>());
            Assert.Equal(StoryWalk.Start, Tile);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnAreaCutsceneAdvancesOnConfirmHandsOverItsDrinkAndRunsOnce()
        {
            Load("StoryWalk");
            // The first step brings the bottle into the printout; the second steps onto its tile,
            // which starts the cutscene and removes the bottle at once.
            Assert.Contains("entity Bottle at (3, 1, 1)", Type("right"));
            string shown = Type("right");
            Assert.Equal(GameStates.Cutscene, State);
            Assert.Contains("text CutsceneLabel: Da fand Paul ein kleines Fläschlein.", shown);
            Assert.Contains("text VorstellerLabel: Vergiss mich", shown);
            Assert.Contains("image VorstellerImage: Zap", shown);
            Assert.DoesNotContain("entity Bottle", shown);

            Assert.Contains("text CutsceneLabel: Und weil er durstig war", Type("confirm"));
            // Two more confirms run out the text, and the extra second lets the drink reach the
            // first slot before the HUD is read.
            Type("confirm", "confirm");
            Engine.RunSeconds(1);
            string done = Look();
            Assert.Equal(GameStates.Gameplay, State);
            Assert.Contains("image DrinkSlot1: ZapIcon", done);
            Assert.DoesNotContain("VorstellerLabel", done);

            // Stepping off and back onto the same tile must not start the cutscene again; Single()
            // also fails if the drink was handed over twice.
            Type("left", "right");
            Assert.Equal(V(3, 1), Tile);
            Assert.Equal(GameStates.Gameplay, State);
            Assert.Equal(Drinks.Get(Drinks.Zap), Player.GetComponent<DrinkStorage>().OwnedDrinks.Single().Tool);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void InteractingWithTheGuardRunsItsCutsceneWithThePortraitAndStartsTheFight()
        {
            Load("StoryWalk");
            // The tile beside the guard, who stays hidden until its cutscene shows it.
            BeamTo(V(9, 5));
            DrivenBehaviour guard = GameObject.Find("Guard").GetComponent<DrivenBehaviour>();
            Assert.False(guard.isVisible);

            Type("interact");
            // 1.2 s after the interaction the portrait is up; two seconds later it is gone.
            Engine.RunSeconds(1.2f);
            Assert.True(Ran<CS_ActivatePresentDialogue>());
            Assert.Contains("text VorstellerLabel: Wache", Look());
            Assert.True(guard.isVisible);
            Engine.RunSeconds(2);
            Assert.DoesNotContain("VorstellerLabel", Look());

            // the world held during the scene goes on after it: the guard takes its first step of the fight
            Assert.Matches(@"entity Guard at \(7, 1, 4\) health 3 [^\n]* shows Chase", Type("right"));   // it closes in
            // the way to the media worm's area is shut until the guard is dead, so the worm's fight can start after it
            Assert.True(MapManager.instance.IsSolid(V(6, 4)));
            // Three points match the health of 3 printed above, so this kills the guard; a second
            // later the blocking tile is open.
            guard.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(3);
            Engine.RunSeconds(1);
            Assert.False(MapManager.instance.IsSolid(V(6, 4)));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void KillingBothBureaucratsRunsTheFormCutsceneAndTheNarratorRemarksEachKill()
        {
            Load("StoryWalk");
            // The cutscene's own list of enemies gives the two bureaucrats in the order the test
            // kills them.
            DamageHandlerEnemy[] bureaucrats = Object.FindObjectOfType<HandleDeadEnemiesCutscene>().enemies.ToArray();
            BeamTo(StoryWalk.Bureaucrats[0]);
            Type("up");                              // the tile between them starts their fight
            // Play resumes once the fight's opening is over; 600 bounds the wait.
            Assert.True(Engine.RunUntil(() => State == GameStates.Gameplay, 600));
            Assert.False(GameObject.Find("FormsDoor").GetComponent<Door>().IsOpen);

            bureaucrats[0].RemoveCompleteHealth(1);   // as a drink's hurt effect does
            Type("down");
            // After one kill the form cutscene still waits for the other, but the narrator already
            // remarks on it.
            Assert.False(Ran<CS_FormularWorks>());
            Assert.Contains(AudioController.Played, p => p.AudioID.StartsWith("EnemyKilled"));

            bureaucrats[1].RemoveCompleteHealth(1);
            // The step after the second kill is where the cutscene starts.
            string shown = Type("up");
            Assert.True(Ran<CS_FormularWorks>());
            Assert.Equal(GameStates.Cutscene, State);
            Assert.Contains("text CutsceneLabel: Es klappte! Er konnte die Formulare einfach wegtrinken!", shown);
            Type("confirm");
            Assert.Equal(GameStates.Gameplay, State);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheCastleCutsceneShowsItsCameraAndHandsTheCameraBack()
        {
            Load("StoryWalk");
            BeamTo(V(7, 4));
            Camera cam = Camera.main;
            Vector3 before = cam.transform.position;
            float size = cam.orthographicSize;
            Vector3 castle = GameObject.Find("CastleCam").transform.position;

            // Applied without Type so the test can poll the camera every frame instead of jumping
            // a fixed time.
            Controls.Apply("right", "");
            Assert.True(Engine.RunUntil(() => State == GameStates.Cutscene, 100));
            // The comparison is exact, so the camera must land on the CastleCam position and on
            // size 8, not merely near them.
            Assert.True(Engine.RunUntil(() => cam.transform.position == castle && cam.orthographicSize == 8f, 5));

            Assert.True(Engine.RunUntil(() => State == GameStates.Gameplay, 300));
            // Both position and size must come back exactly as they were before the cutscene.
            Assert.Equal(before, cam.transform.position);
            Assert.Equal(size, cam.orthographicSize);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheCutsceneCameraMoveZoomsFromTheShownSizeToTheGameplaySize()
        {
            Load("StoryWalk");
            CutsceneBase cutscene = Object.FindObjectOfType<CS_EnterCastle>();
            Camera cam = Camera.main;
            float gameplaySize = cam.orthographicSize;
            // Size 8 gives the move a shown size to zoom back from.
            cam.orthographicSize = 8f;
            // The move runs from the CastleCam to the player with a duration of 1; the 1.5 s later
            // is more than enough for it to end.
            cutscene.StartCoroutine(cutscene.MoveCamera(GameObject.Find("CastleCam").transform, Player.transform, 1));
            Engine.Frame();
            // After one frame the size lies between the two, which assumes the gameplay size is
            // not above 8.
            Assert.InRange(cam.orthographicSize, gameplaySize, 8f);
            Engine.RunSeconds(1.5f);
            Assert.Equal(gameplaySize, cam.orthographicSize);
        }

        // ---- dialogue ----

        [Fact]
        public void TheDialogueTriggerShowsItsSheetLineAndAnUnknownIdShowsTheIdWithAWarning()
        {
            Load("StoryWalk");
            // The first step right enters the DialogueTrigger.
            Assert.Contains("text CutsceneLabel: Paul erwachte am Grund des Lochs.", Type("right"));

            var logs = new List<string>();
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            // Every log message is captured, and the finally block removes the handler so it does
            // not outlive this test.
            Application.logMessageReceived += log;
            try
            {
                // With an unknown key, stepping off and back onto the trigger shows the key itself
                // as the line and logs a warning.
                Object.FindObjectOfType<DialogueTrigger>().key = "missing";
                Assert.Contains("text CutsceneLabel: missing", Type("left", "right"));
                Assert.Contains("WARNING NO LOKA FOUND: missing", logs);
            }
            finally { Application.logMessageReceived -= log; }
        }

        // ---- narration ----

        [Fact]
        public void ANarrationSpeaksOnceAndOpensTheNextZoneWhenItIsOver()
        {
            Load("StoryWalk");
            // Beamed to the tile below the first narration zone.
            BeamTo(V(4, 0));
            BoxCollider next = GameObject.Find("NarrationTrigger2").GetComponent<BoxCollider>();

            string first = Type("up");
            Assert.Contains("text CutsceneLabel: The hole was deeper than Paul had thought.", first);
            Assert.Contains("sound Hole", first);
            // The next zone's collider stays off while the first narration plays and is switched
            // on about a second later, when it ends.
            Assert.False(next.enabled);

            Engine.RunSeconds(1);
            Assert.DoesNotContain("CutsceneLabel", Look());
            Assert.True(next.enabled);

            Assert.Contains("text CutsceneLabel: Paper rustled somewhere in the dark.", Type("right"));
            Engine.RunSeconds(1);
            // Going back into the first zone speaks nothing more, and its Hole sound has played
            // exactly once.
            Assert.DoesNotContain("CutsceneLabel", Type("left"));
            Assert.Single(AudioController.Played, p => p.AudioID == "Hole");
        }

        [Fact]
        public void ReactiveRemarksNeverRepeatTheLastOneAndAFatalHurtGetsNone()
        {
            Load("StoryWalk");
            for (int i = 0; i < 8; i++)
            {
                // Eight kills, each given two frames for its remark to play.
                GameEventManager.instance.KilledEnemy(Player);
                Engine.Frames(2);
            }
            string[] kills = AudioController.Played.Select(p => p.AudioID).Where(id => id.StartsWith("EnemyKilled")).ToArray();
            Assert.Equal(8, kills.Length);
            // Only neighbours are compared: a remark may come back, but never twice in a row.
            for (int i = 1; i < kills.Length; i++) Assert.NotEqual(kills[i - 1], kills[i]);

            // An argument of 0, the fatal case in the test's name, plays no remark; 2 does.
            GameEventManager.instance.PlayerGotHurt(0);
            Engine.Frames(2);
            Assert.DoesNotContain(AudioController.Played, p => p.AudioID == "PlayerGotHurt");
            GameEventManager.instance.PlayerGotHurt(2);
            Engine.Frames(2);
            Assert.Contains(AudioController.Played, p => p.AudioID == "PlayerGotHurt");
        }

        // ---- hints ----

        [Fact]
        public void TheWalkHintShowsAtTheStartTheSlotHintAtTheSecondDrinkAndCancelClosesTheNewestFirst()
        {
            Load("Level1");
            // The walk hint appears two seconds in; 2.5 s leaves a margin.
            Engine.RunSeconds(2.5f);
            Assert.Contains("text WalkHintText: Walk with W A S D.", Look());

            ToolUserPlayer tools = Player.GetComponent<ToolUserPlayer>();
            // The first drink replaces the walk hint with the aiming hint and opens the item
            // window.
            tools.CollectItem(Drinks.Get(Drinks.Zap));   // as a pickup does
            string first = Look();
            Assert.Contains("text TargetHintText: Aim a drink", first);
            Assert.DoesNotContain("WalkHintText", first);
            Assert.Contains("text ItemCollectedName: Zap", first);

            // The second drink adds the slot hint on top.
            tools.CollectItem(Drinks.Get(Drinks.Recoil));
            string second = Look();
            Assert.Contains("text SlotSelectHintText: Press 1 to 4 to choose a drink.", second);
            Assert.Contains("text ItemCollectedName: Recoil", second);

            // Each cancel closes the newest open window: first the slot hint, then the item
            // window, which leaves no active window.
            string newest = Type("cancel");
            Assert.DoesNotContain("SlotSelectHintText", newest);
            Assert.Contains("ItemCollectedName", newest);
            Assert.DoesNotContain("ItemCollectedName", Type("cancel"));
            Assert.Empty(HintWindowCloseCue.instance.activeWindows);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheBagAndGenericHintsShowOnTheirEventsAndThePushHintOnceOnly()
        {
            Load("StoryWalk");
            Engine.RunSeconds(2);   // the walk hint shows two seconds in
            // Raised directly here, as the first drink put into the bag would raise it.
            GameEventManager.instance.BagIsNowAwailable();   // as the first drink put into the bag raises it
            Assert.Contains("text OpenBagHintText: Your bag is full of room now", Look());

            BeamTo(V(9, 2));
            // The step right from this tile shows the generic hint, which replaces the bag hint.
            string generic = Type("right");
            Assert.Contains("text GenericHintText: The gate opens for whoever talks to the guard: press E.", generic);
            Assert.DoesNotContain("OpenBagHintText", generic);

            // the media worm's fight: the worm stands over the hole and falls at its first step
            BeamTo(V(7, 4));
            // One step into the worm's area, then three confirms through its cutscene; the next
            // step makes the worm fall into the hole.
            Type("left", "confirm", "confirm", "confirm");
            Assert.Contains("text PushHintText: Push enemies into holes", Type("left"));
            Assert.True(GameObject.Find("MediaWorm").GetComponent<DrivenBehaviour>().isDead);
            Type("cancel");
            // A second fall after the hint has been closed does not show it again.
            GameEventManager.instance.EnemyFalls(Player);
            Assert.DoesNotContain("PushHintText", Look());
        }

        [Fact]
        public void TheControlHintWordingFollowsThePlayerStateAndTheInputScheme()
        {
            // The scheme is saved first because moving the mouse below switches it.
            InputScheme scheme = GameSettings.inputScheme;
            Load("Level1");
            // After a key move the hint uses the keyboard wording.
            Assert.Contains("text ControlsHintLabel: Walk with W A S D.", Type("right"));

            GameEventManager.instance.PlayerStateChanged(PlayerStates.Targeting);   // as the turn raises it when aiming
            Assert.Contains("text ControlsHintLabel: Aim with the arrow keys, Enter uses the drink.", Look());

            // A mouse delta switches the wording to the mouse scheme on the next frame, and
            // PrepareWalk then gives the mouse's walk text.
            Mouse.current.SetDelta(new Vector2(5, 0));
            Engine.Frame();
            Assert.Contains("text ControlsHintLabel: Hold the right mouse button to aim, click to use.", Look());
            GameEventManager.instance.PlayerStateChanged(PlayerStates.PrepareWalk);
            Assert.Contains("text ControlsHintLabel: Click a tile to walk there.", Look());
            GameSettings.inputScheme = scheme;
        }

        // ---- timeline ----

        [Fact]
        public void TheTimelineHoldsPlayWhileItRunsAndPlayResumesAtItsEnd()
        {
            Load("StoryWalk");
            BeamTo(V(9, 5));
            // The step down from this tile starts the timeline.
            Controls.Apply("down", "");
            Assert.True(Engine.RunUntil(() => State == GameStates.Cutscene, 100));
            float start = Time.time;
            Assert.True(Engine.RunUntil(() => State == GameStates.Gameplay, 300));
            // Gameplay comes back about two seconds after the cutscene state begins.
            Assert.InRange(Time.time - start, 1.9f, 2.1f);

            Type("left");
            // The step left works at once, from (9, 4) to (8, 4), so play has really resumed.
            Assert.Equal(V(8, 4), Tile);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
