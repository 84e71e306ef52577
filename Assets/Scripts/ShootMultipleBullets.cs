/*
 * On start, fires one pooled enemy bullet per entry of the shared direction array, each from this
 * entity's current tile with the AI settings' bullet stats; the update only reports success. An
 * empty array fires nothing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class ShootMultipleBullets : Action {

    public SharedVector3IntArray shootDirections;
    private MapEntity myEntity;
    private AiSettingsContainer aiSettingsContainer;

    public override void OnStart() {
        if (!myEntity) {
            myEntity = GetComponent<MapEntity>();
        }

        if (aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        for (int i = 0; i < shootDirections.Value.Length; i++) {
            DrivenBullet newBullet = Pool.instance.GetEnemyBullet();
            Vector3Int shootDirTmp = shootDirections.Value[i];
            string shooterID = GetComponent<EntityID>().GetEnityID();

            // A direction whose pool request returns no bullet is skipped, and the loop moves on
            // to the next direction.
            if (newBullet) {
                // A missing settings bullet logs one error for each direction in the array, not
                // one per start.
                if(aiSettingsContainer.Bullet == null) {
                    Debug.LogError("no bullet attached to settingscontainer " + transform.name);
                } else {
                    newBullet.Init(shootDirTmp, myEntity.GetTilePos(), true, shooterID, aiSettingsContainer.Bullet.BulletStats);
                }
            }
        }
     }

    public override void OnAwake() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {

        return TaskStatus.Success;
    }
}
