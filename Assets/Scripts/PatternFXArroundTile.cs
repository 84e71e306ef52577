/*
 * Action that plays a sprite effect on each tile of the attack pattern placed around the shared
 * centerPos, skipping tiles that are not grounded, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class PatternFXArroundTile : Action
{
    [SerializeField]
    private SharedVector3Int centerPos;

    [SerializeField]
    private SpriteFXTriggers spriteFX;

    private AiSettingsContainer aiSettingsContainer;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        foreach (Vector3Int offset in aiSettingsContainer.AttackPattern)
        {
            // Offsets are applied to centerPos, not to this entity's tile, so the effect can be
            // drawn around a target elsewhere on the map.
            Vector3Int pos = offset + centerPos.Value;

            if (MapManager.instance.IsGrounded(pos))
            {
                FxManager.instance.PlaySpriteFX(pos, spriteFX);
            }
        }
        return TaskStatus.Success;
    }
}
