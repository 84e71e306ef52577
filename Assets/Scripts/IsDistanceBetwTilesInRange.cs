/*
 * Succeeds when the straight-line distance between two shared tiles is at most distance,
 * inclusive. For example, tiles (0,0,0) and (1,0,1) are about 1.41 apart.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsDistanceBetwTilesInRange : Conditional {
    public SharedVector3Int tilePosA;
    public SharedVector3Int tilePosB;
    public float distance;
    public override TaskStatus OnUpdate() {
        if ((Vector3Int.Distance(tilePosA.Value, tilePosB.Value)) <= distance) {
            return TaskStatus.Success;
        }
        else
            return TaskStatus.Failure;
    }
}
