/*
 * Passes the show flag, this entity's tile, every direction in a shared array and the configured
 * bullet speed to a BulletForeshadowContainer. OnStart caches the MapEntity, AiSettingsContainer
 * and container from this object; OnUpdate uses all three and succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using UnityEngine;

public class SetMultipleBulletForeshadow : Action {
    private BulletForeshadowContainer _bulletForeshadowContainer;

    [SerializeField]
    private bool show;

    public SharedVector3IntArray directions;
    private MapEntity _mapEntity;
    private AiSettingsContainer _aiSettingsContainer;

    public override void OnStart() {
        if (_mapEntity == null) {
            _mapEntity = GetComponent<MapEntity>();
        }

        if (_aiSettingsContainer == null) {
            _aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        if (_bulletForeshadowContainer == null) {
            _bulletForeshadowContainer = GetComponent<BulletForeshadowContainer>();
        }

        // A missing container is reported in the log with the object's name.
        if(_bulletForeshadowContainer == null) {
            Debug.LogError("Warning attach a bulletforeshadowcontainer to " + transform.name);
        }
    }


    public override TaskStatus OnUpdate() {
        // The whole direction array goes into one Show call rather than one call per direction.
        _bulletForeshadowContainer.Show(show, _mapEntity.GetTilePos(), directions.Value, _aiSettingsContainer.Bullet.speed);
        return TaskStatus.Success;
    }
}
