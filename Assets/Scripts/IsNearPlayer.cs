/*
 * Succeeds while the straight-line tile distance to the player is strictly below maxDist. Both
 * entities are fetched on the first update and cached.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsNearPlayer : Conditional {
    private MapEntity myEntity;
    public float maxDist = 1.5f;
    private MapEntity playerEntity;

    public override TaskStatus OnUpdate() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        if (playerEntity == null) {
            playerEntity = MapManager.instance.GetPlayer();
        }

        // The default of 1.5 admits the own tile, orthogonal neighbours (1) and same-level
        // diagonals (about 1.41), but not tiles two steps away.
        if ((Vector3.Distance(myEntity.GetTilePos(), playerEntity.GetTilePos())) < maxDist) {
            return TaskStatus.Success;
        }
        else
            return TaskStatus.Failure;
    }
}
