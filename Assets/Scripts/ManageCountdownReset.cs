/*
 * Action that counts a shared integer down by one on each update and wraps it back to the
 * container's MaxWaitTime once it drops below zero. It then broadcasts the new value to this
 * GameObject, and it always succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class ManageCountdownReset : Action
{
    public SharedInt countDown;
    AiSettingsContainer aiSettingsContainer;
    public override void OnStart()
    {
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }
    }

    public override TaskStatus OnUpdate()
    {
        countDown.Value -= 1;
        // The value reaches 0 before it wraps, so with MaxWaitTime 3 the sequence runs 3, 2, 1, 0,
        // 3.
        if (countDown.Value < 0)
        {
            countDown.Value = aiSettingsContainer.MaxWaitTime;
        }
        // DontRequireReceiver keeps this from raising an error when no component on the object
        // handles UpdateRoundValue.
        gameObject.SendMessage("UpdateRoundValue", countDown.Value, SendMessageOptions.DontRequireReceiver);
        return TaskStatus.Success;
    }
}
