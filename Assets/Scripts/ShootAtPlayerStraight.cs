/*
 * Each update, takes a pooled enemy bullet and, when the AI settings hold a bullet, launches it
 * from this entity's tile toward the player with that bullet's stats.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class ShootAtPlayerStraight : Action {
    public SharedBulletBase bulletBase;
    private AiSettingsContainer aiSettingsContainer;
    private MapEntity myEntity;

    public override TaskStatus OnUpdate() {
        if (aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        if(myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

       
        
        DrivenBullet bullet = Pool.instance.GetEnemyBullet();
        // No jitter here: the offset from this object to the player is snapped straight to a
        // cardinal direction.
        Vector3Int shootdir = VectorHelper.GetCardinalDirection((Vector3)MapManager.instance.GetCurrentPlayerPos() - transform.position);
        string shooterID = GetComponent<EntityID>().GetEnityID();

        // The pooled bullet is already taken when this runs; with no configured bullet, Init is
        // skipped and the error names the object, on each update.
        if (aiSettingsContainer.Bullet == null) {
            Debug.LogError("no bullet awailable in settingscontainer for" + transform.name);
        } else {
            bullet.Init(shootdir, myEntity.GetTilePos(), true, shooterID, aiSettingsContainer.Bullet.BulletStats);
        }

        return TaskStatus.Success;
    }
}
