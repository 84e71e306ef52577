/*
 * Succeeds only when both shared integer vectors match in every component.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsEqualVector3Int : Conditional {
    public SharedVector3Int v01;
    public SharedVector3Int v02;
    public override TaskStatus OnUpdate() {
        if (v01.Value == v02.Value) return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
