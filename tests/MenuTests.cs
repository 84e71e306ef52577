// Tests of issue 16: level select, the level end with its stats, settings and key bindings, the menu state UI,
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
        static string Play(string commands, string firstScene)
        {
            var output = new StringWriter();
            Program.Run(new StringReader(commands), output, firstScene);
            return output.ToString();
        }

        /// <summary>Up, along the back row and down onto Level1's exit.</summary>
        const string ToTheExit = "up\nright\nright\nright\nright\nright\nright\nright\ndown\n";

        static GameObject Shown(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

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
            Assert.Equal(Assets.Levels.Length, Object.FindObjectsOfType<LevelSelectDot>().Length);
            Assert.NotNull(Shown("Level1Highlight"));
            Assert.NotNull(Shown("Level2Locked"));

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
            Press(Key.Enter);
            Press(Key.Enter);
            Engine.Frames(3);
            Assert.Equal("Level1", Engine.ActiveScene);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AClearedStageShowsClearedAndOpensTheNext()
        {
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
            Assert.Contains("text Steps: 9", shown);
            Assert.Contains("text Deaths: 0", shown);
            Assert.Contains("text Kills: 0", shown);
            Assert.Equal(Assets.Levels[1], Engine.ActiveScene);
            Assert.Contains("Level1", File.ReadAllText(Path.Combine(dataPath, "Progress.sav")));
        }

        /// <summary>Builds Level1's layout under the name of the list's last stage and walks onto its exit.</summary>
        static void FinishTheLastStage()
        {
            Engine.Reset();
            Scenes.RegisterAll();
            string last = Assets.Levels[^1];
            Engine.RegisterScene(last, () => LevelScene.Build("Level1"));
            Engine.LoadSceneNow(last);
            Engine.Frames(3);
            foreach (Key key in new[] { Key.W, Key.D, Key.D, Key.D, Key.D, Key.D, Key.D, Key.D, Key.S })
            {
                Keyboard.current.Press(key);
                Engine.RunSeconds(1.5f);
            }
            Assert.True(GameObject.Find("LevelEndScreen").GetComponent<Canvas>().enabled);
        }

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

        // ---- job 6: the crash log ----

        [Fact]
        public void AnExceptionInTheGameWritesTheCrashLogWithItsStack()
        {
            Play("wait 2\n", Scenes.TestScene);
            string log = File.ReadAllText(Path.Combine(dataPath, "crashlog.txt"));
            Assert.Contains("Exception: Exception: Test-Crash!", log);
            Assert.Contains("at CrashExample.Start()", log);
        }

        [Fact]
        public void TheCrashLogKeepsWarningsAndErrorsSkipsPlainLogsAndStartsOverPastOneMegabyte()
        {
            string path = Path.Combine(dataPath, "crashlog.txt");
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
