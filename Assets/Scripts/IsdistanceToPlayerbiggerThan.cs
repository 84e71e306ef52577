/*
 * Succeeds when the tile distance between the entity and the player is strictly greater than
 * distance. Both entities are fetched on first use and cached.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsdistanceToPlayerbiggerThan : Conditional {
    private MapEntity myEntity;
    public float distance = 10f;
    private MapEntity playerEntity;

    public override TaskStatus OnUpdate() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        if (playerEntity == null) {
            playerEntity = MapManager.instance.GetPlayer();
        }

        // With the default of 10, tiles 10 apart fail and tiles 11 apart succeed.
        if (Vector3.Distance(myEntity.GetTilePos(), playerEntity.GetTilePos()) > distance) {
            return TaskStatus.Success;
        }
        else
            return TaskStatus.Failure;
    }
}
