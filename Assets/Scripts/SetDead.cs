/*
 * On start, calls SetDead on the DrivenBehaviour of this object, caching the lookup; the update
 * then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetDead : Action {
    private DrivenBehaviour drivenBehaviour;

    public override void OnStart() {
        if (drivenBehaviour == null) {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }
        drivenBehaviour.SetDead();
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
