/*
 * Runs A* from this entity's tile to targetPos using the container's move directions and stores
 * the result in the shared path. It succeeds when the path has no more steps than the container's
 * WalkSteps.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class CanReachInOneRound : Conditional
{

    public Vector3Int searchRadius = new Vector3Int(10, 2, 10);
    public SharedVector3Int targetPos;

    public SharedVector3IntArray path;
    AiSettingsContainer aiSettingsContainer;
    bool pathWithoutTarget;

    MapEntity myEntity;

    public override TaskStatus OnUpdate()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        path.Value = AStarPathfinding.FindPath(myEntity.GetTilePos(), targetPos.Value, searchRadius, MapManager.instance, pathWithoutTarget, aiSettingsContainer.MoveDirections);

        if (path.Value == null)
            return TaskStatus.Failure;

        // Example: with WalkSteps 3, a three-tile path succeeds and a four-tile path fails; an
        // empty path also passes.
        if (path.Value.Length <= aiSettingsContainer.WalkSteps)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;

    }
}
