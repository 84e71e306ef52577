/*
 * Succeeds when the shared attack state equals the state chosen in the inspector, and fails
 * otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsAttackState : Conditional {
    public SharedATTACKSTATES curAttackState;
    public ATTACKSTATES equalTo;

    public override TaskStatus OnUpdate() {
        if (equalTo == curAttackState.Value) return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
