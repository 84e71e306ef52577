/*
 * Succeeds when the agent's world forward, converted by VectorHelper.GetOneDir3, equals the shared
 * compare value.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsLookDirEqual : Conditional {
    public SharedVector3Int compareValue;

    public override void OnStart() {
    }

    public override TaskStatus OnUpdate() {
        if (compareValue.Value == VectorHelper.GetOneDir3(transform.TransformDirection(Vector3.forward))) {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
