/*
 * Action that turns the shared objToRotate to face along dir, measured from this task's own
 * transform, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class RotateTowardsDir : Action
{
    public SharedVector3Int dir;
    public SharedTransform objToRotate;
    public override void OnStart()
    {
        
    }

    public override TaskStatus OnUpdate()
    {
        // The look target is this transform's position plus dir, not objToRotate's, so a child
        // object is aimed relative to its owner.
        objToRotate.Value.LookAt(transform.position + dir.Value);
        return TaskStatus.Success;
    }
}
