/*
 * Steps through a shared array of directions, writing the next one into nextDir on each update.
 * After the last element it wraps back to the first.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class GetWaypointDir : Action {
    private MapEntity myEntity;
    [SerializeField]
    private SharedVector3IntArray wayPointDir;
    [SerializeField]
    private SharedVector3Int nextDir;
    /// <summary>
    /// This is the index of the next direction to hand out. It lives on the task, so the sequence
    /// continues across runs.
    /// </summary>
    private int wpID;

    public override TaskStatus OnUpdate() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        nextDir.Value = wayPointDir.Value[wpID];
        wpID++;
        // For example, with three directions the outputs cycle 0, 1, 2, 0.
        if (wpID >= wayPointDir.Value.Length) wpID = 0;
         
        return TaskStatus.Success;
    }
}
