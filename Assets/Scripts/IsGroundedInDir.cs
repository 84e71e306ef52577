/*
 * Checks whether the map reports ground on the tile one step along walkDir from the entity. The
 * entity is fetched in OnStart, so it is set before OnUpdate reads its tile.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsGroundedInDir : Conditional {
    private MapEntity myEntity;
    public SharedVector3Int walkDir;
    public override void OnStart() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }
    }

    public override TaskStatus OnUpdate() {
        // A zero walkDir tests the entity's own tile.
        Vector3Int aimTile = myEntity.GetTilePos() + walkDir.Value;
        if (MapManager.instance.IsGrounded(aimTile)) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
