/*
 * Drives the scene loaders through the test engine. Each test loads a scene directly and steps
 * frames so its components start. It then triggers a loader by a key press, the end of a video or
 * an input action, steps a few more frames and checks which scene is active.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    public class SceneLoaderTests : EngineTest
    {
        [Fact]
        public void LoadLevelOnInputLoadsItsLevelOnceOnItsAction()
        {
            Engine.LoadSceneNow(Assets.FinishScreen);
            Engine.Frames(2);
            Assert.Equal(Assets.FinishScreen, Engine.ActiveScene);

            LoadLevelOnInput loader = Object.FindObjectOfType<LoadLevelOnInput>();
            int loads = 0;
            // Counts every scene load from here on. The Enter press and the direct Load call both
            // fire below, so a count of one shows the two triggers together load the start menu
            // only once.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (s, m) => loads++;
            Keyboard.current.Press(Key.Enter);
            Engine.Frame();
            loader.Load();
            Engine.Frames(3);
            Assert.Equal(Assets.StartMenu, Engine.ActiveScene);
            Assert.Equal(1, loads);
        }

        [Fact]
        public void TheEndOfTheIntroVideoLoadsTheFirstLevel()
        {
            Engine.LoadSceneNow(Assets.Intro);
            Engine.Frames(2);
            Object.FindObjectOfType<VideoPlayer>().Finish();
            Engine.Frames(3);
            Assert.Equal(Assets.Levels[0], Engine.ActiveScene);
        }

        [Fact]
        public void TheSkipActionLoadsTheFirstLevel()
        {
            Engine.LoadSceneNow(Assets.Intro);
            Engine.Frames(2);
            InputSystem.Press("Player/Skipp");
            Engine.Frames(3);
            Assert.Equal(Assets.Levels[0], Engine.ActiveScene);
        }
    }
}
