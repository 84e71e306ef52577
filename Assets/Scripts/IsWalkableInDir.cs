/*
 * Conditional that tests the tile one walkDir offset away from this entity's current tile.
 * mustbeGrounded chooses between MapManager's walking-enemy check and its plain walkability check.
 * The entity reference is cached in OnStart, which must run before OnUpdate.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsWalkableInDir : Conditional
{
    MapEntity myEntity;
    public SharedVector3Int walkDir;
    public bool mustbeGrounded = true;
    public override void OnStart()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
    }

    public override TaskStatus OnUpdate()
    {
        // walkDir is a relative offset, so a tile of (2,0,5) with walkDir (1,0,0) tests (3,0,5).
        Vector3Int pos = myEntity.GetTilePos() + walkDir.Value;
        if (mustbeGrounded)
        {
            if (MapManager.instance.IsWalkableForWalkingEnemy(pos))
            {
                return TaskStatus.Success;
            }
        }
        else
        {
            if (MapManager.instance.IsWalkable(pos))
            {
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }
}
