/*
 * On start, hands the cached DrivenBehaviour an end look direction taken from a shared integer
 * vector, then succeeds on update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;


public class SetLookDirForDrivenClamped : Action {

    private DrivenBehaviour drivenBehaviour;

    public SharedVector3Int dir;

    public override void OnStart() {
        if (drivenBehaviour == null) {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }

        // The integer vector becomes a float Vector3, e.g. (1,0,0) turns into (1f,0f,0f).
        drivenBehaviour.SetEndLookDir((Vector3)dir.Value);
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
