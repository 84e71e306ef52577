/*
 * Each update, fires a pooled bullet from this entity's tile along the shared direction with the
 * AI settings' bullet stats and this entity's ID as shooter.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class ShootPlayerBullet : Action {
    public SharedVector3Int shootDir;
    private AiSettingsContainer aiSettingsContainer;

    private MapEntity myEntity;

    public override void OnStart() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        if (aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        DrivenBullet bullet = Pool.instance.GetEnemyBullet();
        string shooterID = GetComponent<EntityID>().GetEnityID();

        // Unlike the other shot tasks here the third Init argument is false, yet the bullet still
        // comes from the enemy bullet pool.
        bullet.Init(shootDir.Value, myEntity.GetTilePos(), false, shooterID, aiSettingsContainer.Bullet.BulletStats);

        return TaskStatus.Success;
    }
}
