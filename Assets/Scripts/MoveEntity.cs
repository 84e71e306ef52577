/*
 * Action that places this entity on the tile held in aimTilePos. It sets the transform to that
 * tile's world position and registers the entity there with MapManager, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class MoveEntity : Action
{
    public SharedVector3Int aimTilePos;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        var mapEntity = GetComponent<MapEntity>();

        Vector3Int newPos = mapEntity.GetTilePos() + aimTilePos.Value;

        // aimTilePos is used as an absolute tile here, both for the world position and for
        // MapManager.MoveEntity.
        transform.position = MapManager.instance.TileToWorldPos(aimTilePos.Value);

        MapManager.instance.MoveEntity(GetComponent<MapEntity>(), aimTilePos.Value);

        return TaskStatus.Success;
    }
}
