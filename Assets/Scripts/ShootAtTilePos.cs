/*
 * On start, fires one pooled enemy bullet from this entity's tile toward the shared aim tile, with
 * the shared bullet's stats and this entity's ID; the update only reports success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class ShootAtTilePos : Action {
    public SharedVector3Int aimTilePos;
    public SharedBulletBase bulletBase;
    private MapEntity myEntity;

    public override void OnStart() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        DrivenBullet bullet = Pool.instance.GetEnemyBullet();
        // The tile is cast to Vector3 and compared with this object's position, e.g. aim (5,0,2)
        // from (2,0,2) gives (3,0,0) before snapping to a cardinal direction.
        Vector3Int dir = VectorHelper.GetCardinalDirection((Vector3)aimTilePos.Value - transform.position);
        string shooterID = GetComponent<EntityID>().GetEnityID();

        bullet.Init(dir, myEntity.GetTilePos(), true, shooterID, bulletBase.Value.BulletStats);
    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        
        return TaskStatus.Success;
    }
}
