/*
 * Plays the configured sprite effect on every tile of the AiSettingsContainer attack pattern,
 * taking each offset from this entity's current tile. It plays only where the tile is grounded,
 * and it always succeeds.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackPatternFX : Action
{
    AiSettingsContainer aiSettingsContainer;
    MapEntity myEntity;

    [SerializeField]
    private SpriteFXTriggers spriteFX;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        foreach (Vector3Int pattern in aiSettingsContainer.AttackPattern)
        {
            // Example: at (2,0,2) an offset of (0,0,-1) plays at (2,0,1).
            Vector3Int pos = pattern + myEntity.GetTilePos();

            if (MapManager.instance.IsGrounded(pos))
            {
                FxManager.instance.PlaySpriteFX((Vector3)pos, spriteFX);
            }
        }

        return TaskStatus.Success;
    }
}
