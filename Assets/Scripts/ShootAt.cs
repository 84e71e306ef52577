/*
 * Each update, launches a pooled enemy bullet from this entity's tile toward the shared aim
 * position, with the shared bullet's stats and this entity's ID as shooter.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class ShootAt : Action {
    public SharedVector3 aimPos;
    public SharedBulletBase bulletBase;
    private MapEntity myEntity;

    public override void OnStart() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }
        DrivenBullet bullet = Pool.instance.GetEnemyBullet();
        // The offset from this object's position to the aim point is reduced to a cardinal
        // direction by VectorHelper.
        Vector3Int dir = VectorHelper.GetCardinalDirection(aimPos.Value - transform.position);
        string shooterID = GetComponent<EntityID>().GetEnityID();

        bullet.Init(dir, myEntity.GetTilePos(), true, shooterID, bulletBase.Value.BulletStats);

        return TaskStatus.Success;
    }
}
