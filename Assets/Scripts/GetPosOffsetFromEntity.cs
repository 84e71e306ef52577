/*
 * Each update, stores the entity's current tile plus the fixed offset set on the task, caching the
 * MapEntity on first use; always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetPosOffsetFromEntity : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int output;
    public Vector3Int offset;
    MapEntity myEnity;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        if (myEnity == null)
            myEnity = GetComponent<MapEntity>();

        output.Value = myEnity.GetTilePos() + offset;
        return TaskStatus.Success;
    }
}
