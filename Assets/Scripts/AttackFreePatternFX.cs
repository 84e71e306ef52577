/*
 * Plays the configured sprite effect at each absolute tile in patterns that MapManager reports as
 * grounded, skips the other tiles, and always succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class AttackFreePatternFX : Action
{
    [SerializeField]
    private SpriteFXTriggers spriteFX;

    public SharedVector3IntArray patterns;
    public override TaskStatus OnUpdate()
    {
        foreach (Vector3Int pos in patterns.Value)
        {
            if (MapManager.instance.IsGrounded(pos))
            {
                FxManager.instance.PlaySpriteFX((Vector3)pos, spriteFX);
            }
        }

        return TaskStatus.Success;
    }
}
