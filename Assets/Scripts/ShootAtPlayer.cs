/*
 * On start, fires one pooled enemy bullet from this entity's tile in the cardinal direction of the
 * player, after jittering the aim point by up to randomOffset per axis, and plays an appear
 * effect; the update succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class ShootAtPlayer : Action {

    public SharedBulletBase bulletBase;
    public Vector3 randomOffset = Vector3.zero;
    private MapEntity myEntity;

    public override void OnStart() {
        if(myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        // Float overload, so each axis lies between -randomOffset and +randomOffset; with the
        // default zero vector the aim is exactly the player position.
        float randomX = Random.Range(-randomOffset.x, randomOffset.x);
        float randomY = Random.Range(-randomOffset.y, randomOffset.y);
        float randomZ = Random.Range(-randomOffset.z, randomOffset.z);

        Vector3 aimPosition = (Vector3)MapManager.instance.GetCurrentPlayerPos() + new Vector3(randomX, randomY, randomZ);

        DrivenBullet bullet = Pool.instance.GetEnemyBullet();
        Vector3Int dir = VectorHelper.GetCardinalDirection(aimPosition - transform.position);
        string shooterID = GetComponent<EntityID>().GetEnityID();

        // The effect plays at the shooter's own position, not at the target.
        FxManager.instance.PlayAppearFX(transform.position);

        bullet.Init(dir, myEntity.GetTilePos(), true, shooterID, bulletBase.Value.BulletStats);
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
