/*
 * On start, passes the shared look direction to the cached DrivenBehaviour as its end look
 * direction; the update then succeeds immediately.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetLookDirForDrivenB : Action {

    private DrivenBehaviour drivenBehaviour;

    public SharedVector3 dir;

    public override void OnStart() {
        if (drivenBehaviour == null) {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }

        drivenBehaviour.SetEndLookDir(dir.Value);
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
