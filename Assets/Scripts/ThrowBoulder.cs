/*
 * Each update, takes a boulder from the pool and starts it from this entity's current tile toward
 * the shared target tile; OnStart caches the MapEntity, so it must run first.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class ThrowBoulder : Action {


    public SharedVector3Int targetPos;
    private MapEntity myEntity;

    public override void OnStart() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }
    }

    public override TaskStatus OnUpdate() {
        Boulder boulder = Pool.instance.GetBoulder();
        Vector3Int startPos = myEntity.GetTilePos();
        Vector3Int endPos = targetPos.Value;

        // Both ends are tile positions, read fresh on every update.
        boulder.Init(startPos, endPos);

        return TaskStatus.Success;
    }

}
