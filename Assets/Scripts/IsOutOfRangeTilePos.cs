/*
 * Succeeds when the shared tile, taken as a vector, is farther than distance from the transform's
 * world position. Being exactly at distance fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsOutOfRangeTilePos : Conditional {
    public SharedVector3Int tilePos;
    public float distance = 10f;

    public override TaskStatus OnUpdate() {

        if ((Vector3.Distance(tilePos.Value, transform.position)) > distance) {
            return TaskStatus.Success;
        }
        else
            return TaskStatus.Failure;
    }
}
