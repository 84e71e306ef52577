/*
 * Enables or disables the SpriteRenderer on a shared GameObject according to the inspector flag
 * setActive, then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class SetSpriteVisible : Action {

    public SharedGameObject spriteGameObject;
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private bool setActive;

    public override void OnStart() {
        if (spriteRenderer == null) {
            // The renderer is found once and cached, so a later change of the shared GameObject is
            // not picked up.
            spriteRenderer = spriteGameObject.Value.GetComponent<SpriteRenderer>();
        }
    }

    public override TaskStatus OnUpdate() {
        spriteRenderer.enabled = setActive;
        return TaskStatus.Success;
    }
}
