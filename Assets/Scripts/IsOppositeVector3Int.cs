/*
 * Succeeds when the second vector is the exact negation of the first, such as (1,0,0) and
 * (-1,0,0). Two zero vectors also count. Both values are logged on each update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsOppositeVector3Int : Conditional {
    public SharedVector3Int v01;
    public SharedVector3Int v02;
    public override TaskStatus OnUpdate() {
        Debug.Log((v01.Value * -1).ToString() + " " + v02.Value.ToString());
        if (v01.Value * -1 == v02.Value) return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
