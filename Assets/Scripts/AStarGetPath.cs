/*
 * Runs an A* search from startPos to targetPos inside searchRadius, using the move directions from
 * this object's AiSettingsContainer. It writes the path and its first tile to shared variables,
 * and succeeds only when the path is non-empty.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Movement")]
public class AStarGetPath : Action
{
    public SharedVector3Int startPos;
    public SharedVector3Int targetPos;
    public SharedVector3IntArray path;
    public Vector3Int searchRadius = new Vector3Int(10, 2, 10);

    public bool pathWithoutTarget;
    public SharedVector3Int firstStep;

    private AiSettingsContainer aiSettingsContainer;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        path.Value = AStarPathfinding.FindPath(startPos.Value, targetPos.Value, searchRadius, MapManager.instance, pathWithoutTarget, aiSettingsContainer.MoveDirections);



        // path is overwritten even when the search fails, while firstStep keeps its old value
        // unless a path[0] exists.
        if (path.Value != null && path.Value.Length > 0)
        {
            firstStep.Value = path.Value[0];
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
