/*
 * Succeeds when the entity and the player share the same tile y, however far apart they are in x
 * and z. Both entities are fetched on the first update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsOnSameY : Conditional {
    private MapEntity myEntity;
    private MapEntity playerEntity;

    public override TaskStatus OnUpdate() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        if (playerEntity == null) {
            playerEntity = MapManager.instance.GetPlayer();
        }

        if (myEntity.GetTilePos().y == playerEntity.GetTilePos().y) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
