/*
 * Negates the shared vector in place once when the task starts, so running the task twice restores
 * the original value. OnUpdate then reports success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class invertVector3Int : Action {
    public SharedVector3Int vectorToInvert;
    public override void OnStart() {
        vectorToInvert.Value = vectorToInvert.Value * -1;
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
