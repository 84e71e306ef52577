/*
 * Each update, copies the shared newValue into the shared vectorToOverride and succeeds, so later
 * tasks reading it see the new vector.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class SetVector3Int : Action {
    
    public SharedVector3Int vectorToOverride;
    public SharedVector3Int newValue;

    public override void OnStart() {

    }

    public override TaskStatus OnUpdate() {
        vectorToOverride.Value = newValue.Value;
        return TaskStatus.Success;
    }
}
