/*
 * Action that turns this transform to face the player's current position once when the task
 * starts, then succeeds at once.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class LookAtPlayer : Action
{
    public override void OnStart()
    {
        transform.LookAt(MapManager.instance.GetCurrentPlayerPos());
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
