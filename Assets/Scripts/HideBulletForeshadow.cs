/*
 * Hides the agent's bullet foreshadow on each update and succeeds. The container is fetched in
 * OnStart, which runs before OnUpdate.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class HideBulletForeshadow : Action {
    private BulletForeshadowContainer _bulletForeshadowContainer;

    public override void OnStart() {
        if (_bulletForeshadowContainer == null) {
            _bulletForeshadowContainer = GetComponent<BulletForeshadowContainer>();
        }
    }

    public override TaskStatus OnUpdate() {
        _bulletForeshadowContainer.Hide();
        return TaskStatus.Success;
    }
}
