/*
 * Succeeds when two shared integers differ by at most range, inclusive. For example, 7 and 10 with
 * range 3 succeed.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IntNearValue : Conditional {
    public SharedInt valueA;
    public SharedInt valueB;
    public SharedInt range;

    public override TaskStatus OnUpdate() {
        if (Mathf.Abs(valueA.Value - valueB.Value) <= range.Value) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
