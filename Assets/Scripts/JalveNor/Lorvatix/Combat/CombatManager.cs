/*
 * Runs a combat encounter for a pack of enemies and doors. DoInit is a coroutine that freezes
 * gameplay if needed and makes enemies appear one by one. It then introduces enemy types not seen
 * before through the Vorsteller, closes the doors, marks the pack active and starts combat. Each
 * enemy's OnDied leads to PackMemberDied, and once no living pack member remains, FightIsOver
 * reopens the doors and ends combat. The IDs of already-introduced enemies are saved and restored
 * through the save hooks, and temp saves run at combat start and end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JalveNor.Lorvatix.Combat
{
    public class CombatManager : MonoBehaviour, ISave
    {
        /// <summary>
        /// Holds the default struct until the first intro finishes, so its arrays can be null;
        /// OnDestroy checks for that.
        /// </summary>
        private Pack activePack;
        /// <summary>
        /// UniqueIDs of enemy types already introduced. They are persisted so each type is
        /// presented only once across saves.
        /// </summary>
        private List<string> enemiesDiscovered = new List<string>();
        /// <summary>
        /// Set at the start of DoInit and cleared in FightIsOver. A second DoInit call in between
        /// is rejected with an error.
        /// </summary>
        private bool fightGoingOn;

        public static Action<DrivenBehaviour> OnAppeared;

        public IEnumerator DoInit(Pack pack, Action InitFinished = null)
        {
            if (fightGoingOn)
            {
                Debug.LogError("Cannot initialize a new pack while a fight is ongoing!");
                yield break;
            }

            fightGoingOn = true;

            // The game stays frozen through the whole staggered intro and returns to Gameplay only
            // after the doors have closed. A cutscene that starts the fight holds the game itself.
            bool holdsGame = StateManager.instance.CurrentState == GameStates.Gameplay;
            if (holdsGame) StateManager.instance.ChangeState(GameStates.Freeze);

            foreach (DrivenBehaviour enemy in pack.Enemies)
            {
                if (enemy == null) continue;
                enemy.Appear();
                OnAppeared?.Invoke(enemy);

                // Removing before adding keeps a single subscription when the same enemy appears
                // again in a later pack.
                enemy.OnDied -= PackMemberDied;
                enemy.OnDied += PackMemberDied;

                // indicate visually that the enemy could not be there before
                PresentEnemy(enemy);

                // Staggers appearances by 0.2 s each; three enemies take 0.6 s before the
                // introductions start.
                yield return new WaitForSeconds(0.2f);
            }

            // find all unvisited enemies to Vorstell them
            List<AiSettingsContainer> enemiesThatNeedVorstellung = new List<AiSettingsContainer>();
            foreach (DrivenBehaviour enemy in pack.enemies)
            {
                if (enemy == null) continue;
                AiSettingsContainer container = enemy.GetComponent<AiSettingsContainer>();

                // Recording the ID before presenting also skips a second enemy of the same type
                // within one pack.
                if (container != null && !enemiesDiscovered.Contains(container.UniqueID))
                {
                    enemiesDiscovered.Add(container.UniqueID);
                    enemiesThatNeedVorstellung.Add(container);
                }
            }

            foreach (AiSettingsContainer enemy in enemiesThatNeedVorstellung)
            {
                if(Vorsteller.instance == null)
                {
                    Debug.LogWarning("no Vorsteller found in scene");
                    continue;
                }

                // Waits for each presentation to finish, so introductions play one after another.
                yield return StartCoroutine(Vorsteller.instance.Present(enemy.AiName, enemy.VorstellerImage));
            }

            foreach (Door door in pack.Doors)
            {
                if (door == null) continue;
                door.CloseDoor();
                CamShake.instance.Shake(0.3f, 0.3f);
                // Doors close 0.2 s apart, each with a short camera shake.
                yield return new WaitForSeconds(0.2f);
            }

            // Assigned only after the intro, so from here on AllEnemiesDead and FightIsOver refer
            // to this pack.
            activePack = pack;
            if (holdsGame) StateManager.instance.ChangeState(GameStates.Gameplay);
            GameEventManager.instance.CombatStart();
            TempSaveManager.instance.SaveAllTemp();

            if (InitFinished != null)
            {
                InitFinished();
            }

            yield return null;
        }

        /// <summary>
        /// Runs on every pack member's death; the fight ends only when no living member remains.
        /// </summary>
        private void PackMemberDied()
        {
            if (AllEnemiesDead())
            {
                FightIsOver();
            }
        }

        public void FightIsOver()
        {
            foreach (var door in activePack.doors)
            {
                if (door == null) continue;
                door.OpenDoor();
            }

            foreach (var enemy in activePack.enemies)
            {
                if (enemy == null) continue;
                // Unsubscribing here keeps later deaths of these enemies from calling back into
                // the manager.
                enemy.OnDied -= PackMemberDied;
            }

            fightGoingOn = false;
            GameEventManager.instance.CombatEnd();
            TempSaveManager.instance.SaveAllTemp();
        }

        bool AllEnemiesDead()
        {
            // Null entries count as dead, and a pack with no enemies counts as all dead.
            foreach (var enemy in activePack.enemies)
            {
                if (enemy != null && !enemy.isDead)
                    return false;
            }

            return true;
        }

        private void OnDestroy()
        {
            // Before any fight the default Pack has no enemy array, so there is nothing to
            // unsubscribe.
            if (activePack.Enemies == null)
            {
                return;
            }

            foreach (DrivenBehaviour enemy in activePack.Enemies)
            {
                if (enemy == null) continue;
                enemy.OnDied -= PackMemberDied;
            }
        }

        public object CapturePersistantState()
        {
            // Saved as a string array, which RestorePersistentState casts back.
            return enemiesDiscovered.ToArray();
        }

        public void RestorePersistentState(object state)
        {
            // A null state leaves the current list as it is.
            if (state == null)
            {
                return;
            }

            string[] elements = (string[])state;
            enemiesDiscovered = new List<string>(elements);
        }

        private void PresentEnemy(DrivenBehaviour drivenBehaviour)
        {
            // Only enemies that carry a CombatArea blink; others appear without the cue.
            CombatArea combatArea = drivenBehaviour.GetComponent<CombatArea>();
            if (combatArea)
            {
                combatArea.TriggerBlink();
            }
        }

    }

    /// <summary>
    /// Inspector data for one encounter. The properties wrap the same fields, so both names read
    /// the same arrays.
    /// </summary>
    [Serializable]
    public struct Pack
    {
        public DrivenBehaviour[] enemies;
        public Door[] doors;

        public DrivenBehaviour[] Enemies { get => enemies; set => enemies = value; }
        public Door[] Doors { get => doors; set => doors = value; }
    }
}
