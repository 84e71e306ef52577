// Tests of the fights, damage and death (issue 12) in the Barracks level the host builds: the player walks in with
// the host's commands, the fights start and end as the game runs them, and the test reads the game's state and `look`.
using System.Collections.Generic;
using System.Linq;
using Host;
using JalveNor.Lorvatix.Combat;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class CombatTests : EngineTest, System.IDisposable
    {
        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);

        bool waiting;
        int combatStarts, combatEnds;

        void Load()
        {
            Engine.LoadSceneNow(Barracks.Scene);
            DriverLinearv02.OnWaitingForPlayer += Waiting;
            GameEventManager.instance.OnCombatStarted += () => combatStarts++;
            GameEventManager.instance.OnCombatEnd += () => combatEnds++;
            Engine.Frames(3);
        }

        void Waiting(PlayerManager player) => waiting = true;

        void System.IDisposable.Dispose()
        {
            DriverLinearv02.OnWaitingForPlayer -= Waiting;
            Dispose();
        }

        /// <summary>Host commands; a move or a confirm plays on until the player's next turn.</summary>
        void Play(params string[] commands)
        {
            foreach (string command in commands)
            {
                waiting = false;
                string[] parts = command.Split(' ');
                Assert.True(Controls.Apply(parts[0], parts.Length > 1 ? parts[1] : ""));
                Engine.Frames(3);
                if (!command.StartsWith("aim") && !command.StartsWith("slot"))
                    Assert.True(Engine.RunUntil(() => waiting && State == GameStates.Gameplay, 1500), command + " " + State + " " + string.Join("; ", Engine.Exceptions));
            }
        }

        /// <summary>Walks from the start past the drink into the hall: its fight starts.</summary>
        void EnterTheHall() => Play("right", "up", "right", "right");

        static GameStates State => StateManager.instance.CurrentState;
        static GameObject Player => MapManager.instance.GetPlayer().gameObject;
        static List<string> Look() => Host.Look.Lines().ToList();
        static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
        static DrivenBehaviour[] Pack(string trigger) => ((Pack)Find<Component>(trigger).GetComponent<TriggerBase>().Get("pack")).enemies;
        static DrivenBehaviour Grunt => Pack("HallFight")[0];
        static DrivenBehaviour Shooter => Pack("HallFight")[1];
        static Door HallDoor => Find<Door>("HallDoor");
        static bool Solid(Vector3Int tile) => MapManager.instance.IsSolid(tile);

        // ---- job 1: the fight starts ----

        [Fact]
        public void EnteringTheHallShowsItsEnemiesOneByOneIntroducesEachKindOnceLocksTheDoorAndSaves()
        {
            Load();
            Play("right", "up", "right");
            Assert.False(Grunt.isVisible);
            Assert.True(HallDoor.IsOpen);                    // it opened as the player came near

            Controls.Apply("right", "");
            Assert.True(Engine.RunUntil(() => State == GameStates.Freeze, 100));
            Assert.True(Grunt.isVisible);
            Assert.False(Shooter.isVisible);
            Engine.RunSeconds(0.3f);
            Assert.True(Shooter.isVisible && Shooter.GetIsActive());
            Engine.RunSeconds(0.3f);
            Assert.Contains("text VorstellerLabel: Grunt", Look());
            Input.Press("space");                           // any key skips the card
            Engine.RunSeconds(0.6f);
            Assert.Contains("text VorstellerLabel: Shooter", Look());
            Assert.True(Engine.RunUntil(() => State == GameStates.Gameplay, 300));
            Assert.False(HallDoor.IsOpen);
            Assert.True(Solid(Barracks.HallDoor));
            Assert.Contains("sprite HallDoorShut: Door at (3, 1, 2)", Look());
            Assert.Equal(1, combatStarts);

            // the save at the fight's start holds the enemies as they appeared
            Grunt.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(1);
            TempSaveManager.instance.ResetAll();
            Assert.Equal(3, Grunt.GetComponent<DamageHandlerEnemy>().GetHealth());
            Assert.True(Grunt.isVisible);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>Enters the hall and waits out its intro: the fight runs.</summary>
        void StartTheHallFight()
        {
            EnterTheHall();
            Assert.Equal(1, combatStarts);
        }

        /// <summary>Hurts the enemy as a drink's hurt effect does.</summary>
        static void Hurt(Component enemy, int damage) => enemy.GetComponent<DamageHandlerEnemy>().RemoveCompleteHealth(damage);

        // ---- job 2: the fight ends ----

        [Fact]
        public void WhenEveryEnemyOfThePackHasDiedTheDoorOpensTheGateOpensAndTheRoomStaysClearedAfterASaveAndARestart()
        {
            Load();
            StartTheHallFight();
            BlockGroup gate = Find<BlockGroup>("Gate");
            Hurt(Grunt, 3);
            Assert.Equal(0, combatEnds);
            Assert.True(gate.visObject.activeSelf);
            Hurt(Shooter, 2);
            Assert.Equal(1, combatEnds);
            Assert.True(HallDoor.IsOpen);
            Assert.False(gate.visObject.activeSelf);       // every enemy that appeared is dead
            Assert.False(Solid(Barracks.Gate));

            Object.FindObjectOfType<SavingSystem>().Save();   // as the level's end saves
            Engine.LoadSceneNow(Barracks.Scene);
            Engine.Frames(3);
            combatStarts = 0;
            GameEventManager.instance.OnCombatStarted += () => combatStarts++;
            EnterTheHall();
            Assert.Equal(0, combatStarts);
            Assert.False(Grunt.isVisible);
            Assert.DoesNotContain(Look(), l => l.StartsWith("entity Grunt"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
