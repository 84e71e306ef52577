/*
 * Action that picks a random index into the shared array once, on the first start of this task
 * instance, and stores it in intValue.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

public class RandomizeIntBasedOnArrayLengthOnStart : Action
{
    bool initialazed;
    public SharedInt intValue;
    public SharedVector3IntArray sharedVector3IntArray;
    public override void OnStart()
    {
        // Later starts keep the first pick, so the index stays fixed for the life of the task.
        if (!initialazed)
        {
            // The integer overload excludes its upper bound, so an array of 4 gives 0 to 3.
            int newValue = Random.Range(0, sharedVector3IntArray.Value.Length);

            intValue.Value = newValue;

            initialazed = true;
        }
    }
}
