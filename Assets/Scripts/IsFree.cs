/*
 * Succeeds when the map does not report the shared tile as solid. Walkability and ground are not
 * checked.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsFree : Conditional {
    public SharedVector3Int tilePos;

    public override TaskStatus OnUpdate() {
        if (MapManager.instance.IsSolid(tilePos.Value))  {
            return TaskStatus.Failure;
        }
        else {
            return TaskStatus.Success;
        }
    }
}
