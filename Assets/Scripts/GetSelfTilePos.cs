/*
 * Copies the entity's current tile position into a shared variable once, when the task starts.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class GetSelfTilePos : Action {
    private MapEntity myEntity;
    public SharedVector3Int myTilePos;

    public override void OnStart() {
        // Unity's bool test also treats a destroyed component as missing, so the lookup is
        // repeated in that case.
        if (!myEntity) myEntity = GetComponent<MapEntity>();
        myTilePos.Value = myEntity.GetTilePos();
    }
}
