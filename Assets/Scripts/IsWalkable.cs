/*
 * Conditional that reports whether the tile held in the shared tilePos passes MapManager's
 * walking-enemy walkability test.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsWalkable : Conditional
{
    public SharedVector3Int tilePos;

    public override TaskStatus OnUpdate()
    {
        if (MapManager.instance.IsWalkableForWalkingEnemy(tilePos.Value))
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }
}
