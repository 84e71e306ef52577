/*
 * On this task's first start, stores a random countdown based on the AI settings' MaxWaitTime into
 * a shared int; later starts leave it alone.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using UnityEngine;

public class SetRndCountdownOnStart : Action {

    public SharedInt countdownToSet;
    private bool wasSet;

    public override void OnStart() {

        // set only once at start
        if (!wasSet) {
            var settingsContainer = GetComponent<AiSettingsContainer>();
            // The int overload excludes MaxWaitTime, so with MaxWaitTime 5 the countdown is 0 to
            // 4.
            int randomValue = Random.Range(0, settingsContainer.MaxWaitTime);
            countdownToSet.Value = randomValue;
            wasSet = true;
        } 
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
