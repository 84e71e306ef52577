/*
 * Passes the show flag, this entity's tile, the shared direction and the configured bullet's speed
 * to a BulletForeshadowContainer. OnStart caches the three components from this object, and
 * OnUpdate relies on them.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetBulletForeshadow : Action {
    private BulletForeshadowContainer _bulletForeshadowContainer;

    [SerializeField]
    private bool show;

    public SharedVector3Int direction;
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
    }


    public override TaskStatus OnUpdate() {
        // Runs on every update with the current tile, so a moved entity gets a foreshadow from its
        // new tile.
        _bulletForeshadowContainer.Show(show, _mapEntity.GetTilePos(), direction.Value, _aiSettingsContainer.Bullet.speed);
        return TaskStatus.Success;
    }
}
