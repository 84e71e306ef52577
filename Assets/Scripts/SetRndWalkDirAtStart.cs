/*
 * On its first update, picks a random move direction from the AI settings and writes it to the
 * shared walkDir; wasSet keeps later updates from changing it, and each update succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;
using UnityEngine;

public class SetRndWalkDirAtStart : Action {

    AiSettingsContainer aiSettingsContainer;
    public SharedVector3Int walkDir;
    private bool wasSet;

    public override TaskStatus OnUpdate() {
        if(aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        if (!wasSet) {
            // Using Count as the exclusive upper bound keeps the index inside the list: with four
            // directions it is 0 to 3.
            int randomValue = Random.Range(0, aiSettingsContainer.MoveDirections.Count);
            walkDir.SetValue(aiSettingsContainer.MoveDirections[randomValue]);

            wasSet = true;
        }

        return TaskStatus.Success;
    }
}
