/*
 * Succeeds when the entity stands exactly on the shared target tile. The entity is fetched in
 * OnStart, which runs before each update of a run.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsOnTilePos : Conditional {
    private MapEntity myEntity;
    public SharedVector3Int aimTilePos;

    public override void OnStart() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }
    }

    public override TaskStatus OnUpdate() {
        if (myEntity.GetTilePos() == aimTilePos.Value) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
