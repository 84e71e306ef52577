// Tests of level select, the level end with its stats, settings and key bindings, the menu state UI,
// mouse play and the crash log, each through the host's scenes and input.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// The commands go in one per line, and everything the host prints comes back as one
        /// string.
        /// </summary>
        static string Play(string commands, string firstScene)
        {
            var output = new StringWriter();
            Program.Run(new StringReader(commands), output, firstScene);
            return output.ToString();
        }

        /// <summary>Up, along the back row and down onto Level1's exit.</summary>
        const string ToTheExit = "up\nright\nright\nright\nright\nright\nright\nright\ndown\n";

        /// <summary>
        /// Without the include-inactive flag, FindObjectsOfType returns only active objects. So
        /// Shown is null both for a missing object and for one switched off, which is how the tests
        /// check what is visible.
        /// </summary>
        static GameObject Shown(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

        /// <summary>
        /// Two frames pass after the key press before the test looks at the result.
        /// </summary>
        static void Press(Key key)
        {
            Keyboard.current.Press(key);
            Engine.Frames(2);
        }

        [Fact]
        public void LevelSelectWalksTheDotsRefusesALockedStageAndEntersAnOpenOne()
        {
            Engine.LoadSceneNow(Assets.LevelSelect);
            Engine.Frames(2);
            CanvasGroup enterMenu = GameObject.Find("EnterStage").GetComponent<CanvasGroup>();
            // The level select has one dot per entry in Assets.Levels.
            Assert.Equal(Assets.Levels.Length, Object.FindObjectsOfType<LevelSelectDot>().Length);
            Assert.NotNull(Shown("Level1Highlight"));
            Assert.NotNull(Shown("Level2Locked"));

            // On a locked stage, Enter leaves the enter menu hidden, with alpha 0.
            Press(Key.D);                       // to Level2, locked until Level1 is cleared
            Assert.NotNull(Shown("Level2Highlight"));
            Assert.Null(Shown("Level1Highlight"));
            Press(Key.Enter);
            Assert.Equal(0, enterMenu.alpha);

            Press(Key.A);
            Press(Key.Enter);
            Assert.Equal(1, enterMenu.alpha);
            Press(Key.Backspace);               // cancel closes the menu
            Assert.Equal(0, enterMenu.alpha);
            // The first Enter opens the menu and the second confirms it; the extra frames let the
            // scene load finish.
            Press(Key.Enter);
            Press(Key.Enter);
            Engine.Frames(3);
            Assert.Equal("Level1", Engine.ActiveScene);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AClearedStageShowsClearedAndOpensTheNext()
        {
            // Clearing Level1 and then going to the level select should show it cleared and Level2
            // open, so progress carries across the scene change.
            Play(ToTheExit + "click LevelSelect\n", "Level1");
            Assert.Equal(Assets.LevelSelect, Engine.ActiveScene);
            Engine.Frames(2);
            Assert.NotNull(Shown("Level1Cleared"));
            Assert.Null(Shown("Level2Locked"));
            Press(Key.D);
            Press(Key.Enter);
            Press(Key.Enter);
            Engine.Frames(3);
            Assert.Equal("Level2", Engine.ActiveScene);
        }

        [Fact]
        public void TheLevelEndShowsTheStatsAndNextLoadsTheNextStage()
        {
            string shown = Play(ToTheExit + "look\nclick Next\n", "Level1");
            // The nine moves of ToTheExit give nine steps.
            Assert.Contains("text Steps: 9", shown);
            Assert.Contains("text Deaths: 0", shown);
            Assert.Contains("text Kills: 0", shown);
            Assert.Equal(Assets.Levels[1], Engine.ActiveScene);
            // The progress file under the test's data path names the cleared stage.
            Assert.Contains("Level1", File.ReadAllText(Path.Combine(dataPath, "Progress.sav")));
        }

        /// <summary>Builds Level1's layout under the name of the list's last stage and walks onto its exit.</summary>
        static void FinishTheLastStage()
        {
            Engine.Reset();
            Scenes.RegisterAll();
            string last = Assets.Levels[^1];
            // The last stage's name is bound to Level1's layout, so walking its exit ends the
            // final stage in the list.
            Engine.RegisterScene(last, () => LevelScene.Build("Level1"));
            Engine.LoadSceneNow(last);
            Engine.Frames(3);
            int steps = 0;
            // Counting finished world steps lets each key wait for the previous move.
            GameEventManager.instance.OnWorldFinished += () => steps++;
            // W, seven D and S are the same nine moves as ToTheExit: up, right seven times, down.
            foreach (Key key in new[] { Key.W, Key.D, Key.D, Key.D, Key.D, Key.D, Key.D, Key.D, Key.S })
            {
                int before = steps;
                Keyboard.current.Press(key);
                // Each press waits, with a limit of 600, until the step count rises past its value
                // from before the press, so the moves run one at a time.
                Engine.RunUntil(() => steps > before, 600);
            }
            Engine.Frames(2);
            Assert.True(GameObject.Find("LevelEndScreen").GetComponent<Canvas>().enabled);
        }

        /// <summary>
        /// Next and LevelSelect on the last stage's end screen both lead to the finish screen.
        /// </summary>
        [Theory]
        [InlineData("Next")]
        [InlineData("LevelSelect")]
        public void AfterTheLastStageTheEndScreenLeadsToTheFinishScreen(string button)
        {
            FinishTheLastStage();
            GameObject.Find(button).GetComponent<Button>().Press();
            Engine.Frames(3);
            Assert.Equal(Assets.FinishScreen, Engine.ActiveScene);
        }

        // ---- settings, key bindings and input glyphs ----

        static Toggle FindToggle(string name) => Object.FindObjectsOfType<Toggle>(true).First(t => t.name == name);

        [Fact]
        public void DifficultyAndCamShakeSetInTheStartMenuHoldAfterARestartAndChangeTheGame()
        {
            // Clicking CamShake flips its toggle, which the asserts below show ends up off.
            Play("click Settings\nclick Hard\nclick CamShake\n", Assets.StartMenu);

            Engine.Reset();                           // a restart: a fresh player, the settings as a new run has them
            Scenes.RegisterAll();
            // The static is forced back to Normal before loading, so the Hard seen afterwards can
            // only come from what the start menu stored.
            GameSettings.difficulty = GameSettings.Difficulty.Normal;
            Engine.LoadSceneNow("Level1");
            Engine.Frames(2);
            Assert.Equal(GameSettings.Difficulty.Hard, GameSettings.difficulty);
            Assert.True(FindToggle("Hard").isOn);
            Assert.False(FindToggle("CamShake").isOn);

            int shakes = 0;
            // The listener counts DoShake calls. With the toggle off, Shake raises none; once it
            // is switched back on, it raises one.
            CamShake.instance.DoShake.AddListener(() => shakes++);
            CamShake.instance.Shake();
            Assert.Equal(0, shakes);
            FindToggle("CamShake").isOn = true;       // switched on again in the level's settings menu
            CamShake.instance.Shake();
            Assert.Equal(1, shakes);
        }

        [Fact]
        public void KeyBindingLabelsShowTheBoundKeysAndTheHintsFollowTheDeviceInUse()
        {
            // The Controls screen lists the keys bound to movement.
            Assert.Contains("text MoveKeys: Move: W A S D", Play("click Controls\nlook\n", Assets.StartMenu));

            Engine.Reset();
            Scenes.RegisterAll();
            Engine.LoadSceneNow("Level1");
            Engine.Frames(3);
            TMPro.TMP_Text icons = GameObject.Find("IconHints").GetComponent<TMPro.TMP_Text>();
            // Pressing Digit1 makes the keyboard the device in use before the hint text is read.
            Keyboard.current.Press(Key.Digit1);
            Engine.Frames(2);
            Assert.Equal("<sprite=\"Keyboard\" name=\"e\"> interact, <sprite=\"Keyboard\" name=\"b\"> bag", icons.text);
            Assert.NotNull(Shown("KeyboardHints"));

            // A gamepad press switches the hints to Xbox glyphs and swaps the visible hint groups.
            Gamepad.current.PressButton(GamepadButton.North);
            Engine.Frames(2);
            Assert.Equal("<sprite=\"Xbox\" name=\"buttonWest\"> interact, <sprite=\"Xbox\" name=\"select\"> bag", icons.text);
            Assert.NotNull(Shown("GamepadHints"));
            Assert.Null(Shown("KeyboardHints"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheInputIconsFollowTheSchemeAfterTheyAreSwitchedOffAndOnAgain()
        {
            Engine.LoadSceneNow("Level1");
            Engine.Frames(3);
            InputIcon inputIcon = Object.FindObjectOfType<InputIcon>();
            // The component is switched off and on before any device input, so the checks below
            // test that it still follows scheme changes afterwards.
            inputIcon.enabled = false;
            inputIcon.enabled = true;
            TMPro.TMP_Text icons = GameObject.Find("IconHints").GetComponent<TMPro.TMP_Text>();
            Keyboard.current.Press(Key.Digit1);
            Engine.Frames(2);
            Assert.StartsWith("<sprite=\"Keyboard\"", icons.text);
            Gamepad.current.PressButton(GamepadButton.North);
            Engine.Frames(2);
            Assert.StartsWith("<sprite=\"Xbox\"", icons.text);
        }

        // ---- the menu state UI ----

        [Fact]
        public void PauseAndSettingsMenusShowHideAndTakeFocusPerState()
        {
            Engine.LoadSceneNow("Level1");
            Engine.Frames(3);
            Canvas hud = GameObject.Find("Hud").GetComponent<Canvas>();
            Canvas pause = GameObject.Find("PauseMenu").GetComponent<Canvas>();
            Canvas settings = GameObject.Find("SettingsMenu").GetComponent<Canvas>();
            Button resume = GameObject.Find("Resume").GetComponent<Button>();
            UnityEngine.EventSystems.EventSystem events = UnityEngine.EventSystems.EventSystem.current;

            // Escape pauses the game: the pause canvas replaces the HUD, and Resume takes the
            // focus.
            Press(Key.Escape);
            Assert.Equal(GameStates.Pause, StateManager.instance.CurrentState);
            Assert.True(pause.enabled);
            Assert.False(hud.enabled);
            Assert.True(resume.interactable);
            Assert.Same(resume.gameObject, events.currentSelectedGameObject);

            // In the settings submenu, Resume is no longer interactable and the focus moves to
            // CamShake.
            GameObject.Find("Settings").GetComponent<Button>().Press();
            Assert.Equal(GameStates.SettingsSubMenu, StateManager.instance.CurrentState);
            Assert.True(settings.enabled);
            Assert.False(pause.enabled);
            Assert.False(resume.interactable);
            Assert.Equal("CamShake", events.currentSelectedGameObject.name);

            // Back returns to the pause menu and Resume to gameplay. There the canvases close, the
            // HUD returns and the event system stops sending navigation events.
            GameObject.Find("SettingsBack").GetComponent<Button>().Press();
            resume.Press();
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.False(pause.enabled);
            Assert.False(settings.enabled);
            Assert.True(hud.enabled);
            Assert.False(events.sendNavigationEvents);

            // The settings toggle switches between the submenu and gameplay in both directions.
            Toggle settingsToggle = FindToggle("SettingsToggle");
            settingsToggle.Press();
            Assert.Equal(GameStates.SettingsSubMenu, StateManager.instance.CurrentState);
            settingsToggle.Press();
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheShowStatsKeyShowsTheIngameStatsWhileItIsHeld()
        {
            Engine.LoadSceneNow("Level1");
            Engine.Frames(3);
            Keyboard.current.Press(Key.Tab);
            // One frame after the press the stats are shown; two frames later, with the key no
            // longer held, they are gone.
            Engine.Frame();
            Assert.NotNull(Shown("IngameStats"));
            Engine.Frames(2);
            Assert.Null(Shown("IngameStats"));
        }

        // ---- mouse play ----

        int worldSteps;

        /// <summary>
        /// The counter is subscribed after the scene loads. xUnit builds a new class instance per
        /// test, so worldSteps starts at zero each time.
        /// </summary>
        void LoadOutpost()
        {
            Engine.LoadSceneNow(MousePlay.Outpost);
            Engine.Frames(3);
            GameEventManager.instance.OnWorldFinished += () => worldSteps++;
        }

        /// <summary>
        /// Only enabled walk-mark clones count, sorted by x so a straight walk reads in order.
        /// </summary>
        static SpriteRenderer[] WalkMarks() => Object.FindObjectsOfType<SpriteRenderer>()
            .Where(s => s.enabled && s.name == "WalkMark(Clone)").OrderBy(s => s.transform.position.x).ToArray();

        /// <summary>
        /// A mark's tile is its position rounded to the nearest integers.
        /// </summary>
        static Vector3Int Tile(Component c) => Vector3Int.RoundToInt(c.transform.position);

        [Fact]
        public void HoveringPreviewsTheWalkRedWhereTheSentryThreatensAndAClickWalksThereStepByStep()
        {
            LoadOutpost();
            // The cursor over tile x 7, z 1 previews six marks from x 2 to x 7. Only x 5, where
            // the sentry threatens, is red.
            Controls.Apply("mouse", "7 1");
            Engine.Frames(2);
            SpriteRenderer[] marks = WalkMarks();
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, marks.Select(m => Tile(m).x));
            Assert.All(marks, m => Assert.Equal(1, Tile(m).z));
            Assert.Equal(new[] { 5 }, marks.Where(m => m.color.Equals(Color.red)).Select(m => Tile(m).x));

            Controls.Apply("mouse", "click");
            // Six finished world steps match the six marks, and the walk ends on the hovered tile
            // (7, 1, 1).
            Assert.True(Engine.RunUntil(() => worldSteps == 6, 3000));
            Assert.Equal(new Vector3Int(7, 1, 1), MapManager.instance.GetCurrentPlayerPos());
            // A further second adds no step, so the walk stops at the preview's end.
            Engine.RunSeconds(1);
            Assert.Equal(6, worldSteps);        // there it waits for the next move

            // the sentry's walk area is drawn after its step: its tile and the three open tiles around it
            var area = Object.FindObjectsOfType<WalkAreaBitmaskMark>().Select(m => m.GetComponent<SpriteRenderer>()).Where(r => r.enabled);
            Assert.Equal(new[] { new Vector3Int(4, 1, 2), new Vector3Int(5, 1, 1), new Vector3Int(5, 1, 2), new Vector3Int(6, 1, 2) },
                area.Select(Tile).OrderBy(t => t.x).ThenBy(t => t.z));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void OnHardThePreviewWarnsOfNoDanger()
        {
            LoadOutpost();
            // With Hard on, the preview still shows six marks but paints none of them red.
            FindToggle("Hard").isOn = true;
            Controls.Apply("mouse", "7 1");
            Engine.Frames(2);
            Assert.Equal(6, WalkMarks().Length);
            Assert.All(WalkMarks(), m => Assert.Equal(Color.white, m.color));
        }

        [Fact]
        public void TheMouseWalkEndsWhereThePreviewEndsBeforeAWall()
        {
            LoadOutpost();
            // A wall blocks the preview after (1, 1, 2), so the click walks that single step.
            Controls.Apply("mouse", "1 3");        // over the wall behind the start tile
            Engine.Frames(2);
            Assert.Equal(new[] { new Vector3Int(1, 1, 2) }, WalkMarks().Select(Tile));
            Controls.Apply("mouse", "click");
            Engine.RunSeconds(3);
            Assert.Equal(1, worldSteps);
            Assert.Equal(new Vector3Int(1, 1, 2), MapManager.instance.GetCurrentPlayerPos());
        }

        [Fact]
        public void TheKeyboardPointerFollowsTheCursorAfterItIsSwitchedOffAndOnAgain()
        {
            LoadOutpost();
            GameObject pointer = GameObject.Find("KeyboardPointer");
            pointer.SetActive(false);
            pointer.SetActive(true);
            // The cursor event is raised directly with (3, 1, 1); the pointer must move there and
            // show its sprite.
            MapManager.instance.GetPlayer().GetComponent<InputUpdate>().OnKeyboardCoursorPositionChanged?.Invoke(new Vector3(3, 1, 1));
            Assert.Equal(new Vector3(3, 1, 1), pointer.transform.position);
            Assert.True(pointer.GetComponent<SpriteRenderer>().enabled);
        }

        // ---- the crash log ----

        [Fact]
        public void AnExceptionInTheGameWritesTheCrashLogWithItsStack()
        {
            // The test scene's crash example throws, and the log keeps both the message and the
            // stack frame.
            Play("wait 2\n", Scenes.TestScene);
            string log = File.ReadAllText(Path.Combine(dataPath, "crashlog.txt"));
            Assert.Contains("Exception: Exception: Test-Crash!", log);
            Assert.Contains("at CrashExample.Start()", log);
        }

        [Fact]
        public void TheCrashLogKeepsWarningsAndErrorsSkipsPlainLogsAndStartsOverPastOneMegabyte()
        {
            string path = Path.Combine(dataPath, "crashlog.txt");
            // One byte over a megabyte is written first. After the splash loads and logs, the old
            // content is gone, plain logs are skipped, and warnings and errors are kept with their
            // prefixes.
            File.WriteAllText(path, new string('x', 1024 * 1024 + 1));
            Engine.LoadSceneNow(Assets.Splash);
            Debug.Log("plain");
            Debug.LogWarning("careful");
            Debug.LogError("broken");
            string log = File.ReadAllText(path);
            Assert.DoesNotContain("xxx", log);
            Assert.DoesNotContain("plain", log);
            Assert.Contains("Warning: careful", log);
            Assert.Contains("Error: broken", log);
        }
    }
}
