/*
 * Action that turns this transform to face along the shared world-space direction dir and always
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class RotateTowardsVector3 : Action
{
    public SharedVector3 dir;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        transform.LookAt(transform.position + dir.Value);
        return TaskStatus.Success;
    }
}
