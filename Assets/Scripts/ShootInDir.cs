/*
 * Each update, fires a pooled enemy bullet from this entity's tile along the shared direction,
 * using the bullet stats from the AI settings; the components are found on the first update and
 * cached.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class ShootInDir : Action {
    public SharedVector3Int shootDir;
    private AiSettingsContainer aiSettingsContainer;
    private MapEntity myEnity;

    public override void OnStart() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        if (myEnity == null) {
            myEnity = GetComponent<MapEntity>();
        }

        if(aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        DrivenBullet bullet = Pool.instance.GetEnemyBullet();
        string shooterID = GetComponent<EntityID>().GetEnityID();

        // The shared direction is passed as stored, with no cardinal snapping, so the vector
        // earlier tasks wrote is used as is.
        bullet.Init(shootDir.Value, myEnity.GetTilePos(), true, shooterID, aiSettingsContainer.Bullet.BulletStats);

        return TaskStatus.Success;
    }
}
