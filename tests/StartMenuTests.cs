/*
 * Checks the start menu flow through the test engine: the splash timer, where Start leads with and
 * without a cleared stage, the progress save file and its deletion, the key and click loaders, the
 * version label and the quit button. Tests that depend on a save write it, then reset the engine
 * and register the scenes again to load the menu afresh.
 */
using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartMenuTests : EngineTest
    {
        static Button FindButton(string name) => Object.FindObjectsOfType<Button>().First(b => b.name == name);
        static ProgressStore Progress() => Object.FindObjectOfType<ProgressStore>();

        [Fact]
        public void SplashLoadsTheStartMenuAfterItsWait()
        {
            Engine.LoadSceneNow(Assets.Splash);
            // The splash must still show after 2.5 seconds and be gone after 3.5, so its wait ends
            // between the two.
            Engine.RunSeconds(2.5f);
            Assert.Equal(Assets.Splash, Engine.ActiveScene);
            Engine.RunSeconds(1f);
            Assert.Equal(Assets.StartMenu, Engine.ActiveScene);
        }

        [Fact]
        public void StartOnAFirstStartLoadsTheIntroAndDisablesTheButton()
        {
            Engine.LoadSceneNow(Assets.StartMenu);
            Engine.Frame();
            Button start = FindButton("Start");
            start.Press();
            // The button is switched off as soon as it is pressed, before the intro finishes
            // loading three frames later.
            Assert.False(start.enabled);
            Engine.Frames(3);
            Assert.Equal(Assets.Intro, Engine.ActiveScene);
        }

        [Fact]
        public void StartAfterAClearedStageLoadsLevelSelect()
        {
            Engine.LoadSceneNow(Assets.StartMenu);
            Progress().AddToClearedStages("Level1");
            Object.FindObjectOfType<SavingSystem>().Save();

            // The menu is loaded anew after the reset, so the cleared stage can only come from the
            // saved file.
            Engine.Reset();
            Scenes.RegisterAll();
            Engine.LoadSceneNow(Assets.StartMenu);
            Engine.Frame();
            FindButton("Start").Press();
            Engine.Frames(3);
            Assert.Equal(Assets.LevelSelect, Engine.ActiveScene);
        }

        [Fact]
        public void ProgressIsKeptUntilTheSaveGameIsDeleted()
        {
            Engine.LoadSceneNow(Assets.StartMenu);
            Progress().AddToClearedStages("Level1");
            Object.FindObjectOfType<SavingSystem>().Save();
            // The save writes Progress.sav under the test's data path.
            Assert.True(File.Exists(Path.Combine(dataPath, "Progress.sav")));

            Engine.Reset();
            Scenes.RegisterAll();
            Engine.LoadSceneNow(Assets.StartMenu);
            Assert.Contains("Level1", Progress().ClearedStages);

            Engine.Frame();
            // After the delete button, the next fresh start finds no cleared stage.
            FindButton("DeleteSave").Press();
            Engine.Reset();
            Scenes.RegisterAll();
            Engine.LoadSceneNow(Assets.StartMenu);
            Assert.DoesNotContain("Level1", Progress().ClearedStages);
        }

        [Fact]
        public void LoadLevelOnClickLoadsItsLevelOnItsKeyAndOnLoad()
        {
            LoadLevelOnClick loader = null;
            Engine.Build(() =>
            {
                new GameObject("LoadingManager").AddComponent<LoadingManager>();
                loader = new GameObject("Loader").AddComponent<LoadLevelOnClick>()
                    .Set("levelToLoad", Assets.LevelSelect)
                    .Set("keyToPressForLoad", KeyCode.Return);
            });
            Engine.Frames(2);
            // Two frames without the key leave the loader idle.
            Assert.Equal("", Engine.ActiveScene);
            Input.Press(KeyCode.Return);
            Engine.Frames(2);
            Assert.Equal(Assets.LevelSelect, Engine.ActiveScene);

            // The second loader has no key set, so it is started by calling Load directly.
            Engine.Build(() => loader = new GameObject("Loader").AddComponent<LoadLevelOnClick>().Set("levelToLoad", Assets.Intro));
            loader.Load();
            Engine.Frames(2);
            Assert.Equal(Assets.Intro, Engine.ActiveScene);
        }

        [Fact]
        public void VersionLabelShowsTheConfiguredVersion()
        {
            Engine.LoadSceneNow(Assets.StartMenu);
            Engine.Frame();
            TextMeshProUGUI label = Object.FindObjectsOfType<TextMeshProUGUI>().First(t => t.name == "Version");
            Assert.Equal("version " + Assets.Config.gameVersion, label.text);
        }

        [Fact]
        public void QuitEndsTheHost()
        {
            var output = new StringWriter();
            // The quit click is followed by a one-second wait. The output having two lines with
            // quit last shows the host ended on the quit.
            Program.Run(new StringReader("click Quit\nwait 1\n"), output, Assets.StartMenu);
            string[] lines = output.ToString().Trim().Split('\n');
            Assert.True(Engine.QuitRequested);
            Assert.Equal("quit", lines.Last().Trim());
            Assert.Equal(2, lines.Length);
        }
    }
}
