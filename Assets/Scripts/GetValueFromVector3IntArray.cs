/*
 * Copies one element of a shared Vector3Int array into a shared output when the task starts.
 * Indexes past the end are clamped to the last element, and OnUpdate then reports success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Movement")]
public class GetValueFromVector3IntArray : Action {
    public SharedVector3IntArray intArray;
    public SharedInt indexOfValue = 0;
    public SharedVector3Int output;

    public override void OnStart() {
        
        // With no array it logs an error and leaves output unchanged, but the task still succeeds.
        if(intArray == null || intArray.Value == null) {
            Debug.LogError("WARNING NO ARRAY conntected inside Behaviour Task of " + transform.name);
            return;
        }

        // For example, index 5 on a three-element array returns element 2.
        if (indexOfValue.Value >= intArray.Value.Length) { // take last if index is too high
            output.Value = intArray.Value[intArray.Value.Length - 1];
            return;
        }

        output.Value = intArray.Value[indexOfValue.Value];

    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }

}
