/*
 * On start, fires one pooled enemy bullet along the shared direction from this entity's tile with
 * the AI settings' bullet stats; the update just succeeds. The EntityID and MapEntity are cached,
 * and the bullet is kept in a field.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class ShootInDirClamped : Action {
    public SharedVector3Int shootDir;

    private DrivenBullet bullet;
    private EntityID myID;
    private AiSettingsContainer aiSettingsContainer;
    private MapEntity myEnity;

    public override void OnStart() {
        if(myID == null) {
            myID = GetComponent<EntityID>();
        }
        
        if(myEnity == null) {
            myEnity = GetComponent<MapEntity>();
        }

        bullet = Pool.instance.GetEnemyBullet();

        // If the pool gives back no bullet, the start ends here and nothing is fired; the settings
        // lookup below is then also skipped.
        if (!bullet)
            return;

        if(aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        bullet.Init(shootDir.Value, myEnity.GetTilePos(), true, myID.GetEnityID(), aiSettingsContainer.Bullet.BulletStats);
    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {

        return TaskStatus.Success;
    }
}
