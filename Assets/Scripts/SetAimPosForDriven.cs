/*
 * On start, hands the shared aim tile to the DrivenBehaviour on this object as its end position,
 * then succeeds on the first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class SetAimPosForDriven : Action {
    public SharedVector3Int aimPos;

    private DrivenBehaviour drivenBehaviour;

    public override void OnStart() {
        // The lookup is cached, so it runs only on this task's first start.
        if(drivenBehaviour == null) {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }

        drivenBehaviour.SetEndPos(aimPos.Value);
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
