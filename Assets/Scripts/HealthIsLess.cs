/*
 * Succeeds while the enemy's current health is strictly below the threshold in its AI settings.
 * Both components are fetched on the first update and cached.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class HealthIsLess : Conditional {
    private DamageHandlerEnemy damageHandlerEnemy;
    private AiSettingsContainer aiSettingsContainer;

    public override TaskStatus OnUpdate() {
        if (damageHandlerEnemy == null) {
            damageHandlerEnemy = GetComponent<DamageHandlerEnemy>();
        }

        if (aiSettingsContainer == null) {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        // Equal health does not count; for example, 20 against a threshold of 20 fails.
        if (damageHandlerEnemy.CurrentHEalth < aiSettingsContainer.HealthWhenToChangeState) {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
