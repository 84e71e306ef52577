/*
 * Asks MapManager for a random free tile around basePos within radiusAroundTile and stores it in
 * rndPos.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetRandFreePosAroundTile : Action
{
    public Vector3Int radiusAroundTile = new Vector3Int(5, 1, 5);
    public BehaviorDesigner.Runtime.SharedVector3Int basePos;
    public BehaviorDesigner.Runtime.SharedVector3Int rndPos;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        Vector3Int tilePos = MapManager.instance.GetRandomFreePosAround(basePos.Value, radiusAroundTile);
        // Vector3Int.zero counts as no result, so a free tile found at the origin also fails the
        // task.
        if (tilePos == Vector3Int.zero) return TaskStatus.Failure;

        rndPos.Value = tilePos;
        return TaskStatus.Success;
    }
}
