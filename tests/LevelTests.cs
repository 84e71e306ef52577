// Tests of the host's level scene: GameManager sets the level up from the scene the host
// builds, the player's turn steps the world, a fall rewinds to the last save, and the exit leads through the
// level end screen to level select with the stage saved as cleared.
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class LevelTests : EngineTest
    {
        int worldSteps;

        void LoadLevel()
        {
            Engine.RegisterScene("Level1", () => LevelScene.Build("Level1"));
            Engine.LoadSceneNow("Level1");
            GameEventManager.instance.OnWorldFinished += () => worldSteps++;
            Engine.Frames(3);
        }

        static Vector3Int PlayerTile => MapManager.instance.GetCurrentPlayerPos();

        /// <summary>One move input, then frames until the world step it starts has finished.</summary>
        void Step(int x, int y)
        {
            int before = worldSteps;
            InputSystem.SetValue("Move", new Vector2(x, y));
            Assert.True(Engine.RunUntil(() => worldSteps > before, 600), "the world did not step");
        }

        [Fact]
        public void TheLevelStartsWithThePlayerOnItsStartTileInGameplay()
        {
            LoadLevel();
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.Equal(LevelScene.PlayerStart, PlayerTile);
            Assert.Equal((Vector3)LevelScene.PlayerStart, MapManager.instance.GetPlayer().transform.position);
            Assert.Same(GameManager.instance.gameObject, MapManager.instance.GetPlayer().transform.parent.gameObject);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SteppingIntoTheGapFallsAndRespawnsAtTheLastSave()
        {
            LoadLevel();
            int falls = 0;
            GameEventManager.instance.OnPlayerFalls += p => falls++;
            Step(1, 0);                       // (2,1,1), next to the gap
            InputSystem.SetValue("Move", new Vector2(1, 0));
            Assert.True(Engine.RunUntil(() => falls > 0, 600), "the player did not fall");
            Assert.True(Engine.RunUntil(() => StateManager.instance.CurrentState == GameStates.Gameplay, 600));
            Engine.RunSeconds(1.5f);
            Assert.Equal(1, falls);
            Assert.Equal(LevelScene.PlayerStart, PlayerTile);
            Transform player = MapManager.instance.GetPlayer().transform;
            Assert.Equal((Vector3)LevelScene.PlayerStart, player.position);
            Assert.Equal(Vector3.one, player.localScale);

            Step(0, 1);                       // it plays on from there
            Assert.Equal(LevelScene.PlayerStart + Vector3Int.forward, PlayerTile);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheExitShowsTheEndScreenAndLevelSelectLoadsLevelSelectWithTheStageCleared()
        {
            LoadLevel();
            bool finished = false;
            GameEventManager.instance.OnLevelFinished += () => finished = true;

            // around the gap on the back row, then down onto the exit
            Step(0, 1);
            for (int x = LevelScene.PlayerStart.x; x < LevelScene.Exit.x; x++) Step(1, 0);
            Assert.Equal(new Vector3Int(LevelScene.Exit.x, 1, 2), PlayerTile);
            Step(0, -1);
            Assert.Equal(LevelScene.Exit, PlayerTile);
            Engine.Frames(2);

            Assert.True(finished);
            Assert.Equal(GameStates.GameOverScreen, StateManager.instance.CurrentState);
            Canvas endScreen = GameObject.Find("LevelEndScreen").GetComponent<Canvas>();
            Assert.True(endScreen.enabled);

            GameObject.Find("LevelSelect").GetComponent<Button>().Press();
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Assets.LevelSelect, 600), "level select was not loaded");

            string save = File.ReadAllText(Path.Combine(dataPath, "Progress.sav"));
            Assert.Contains("Level1", save);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
