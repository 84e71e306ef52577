/*
 * Writes the agent's local forward axis, turned into world space, into a shared vector when the
 * task starts. OnUpdate then reports success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class GetRelativeForwardDir : Action {
    public SharedVector3 relativeForward;

    public override void OnStart() {
        // TransformDirection applies only rotation, so the result has length 1 whatever the
        // transform's scale.
        relativeForward.Value = transform.TransformDirection(Vector3Int.forward);
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
