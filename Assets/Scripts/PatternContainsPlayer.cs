/*
 * Conditional that walks the configured attack pattern around this entity and looks for any tile
 * holding an entity with a DamageHandler. The first such tile, in pattern order, is written to
 * result as an absolute tile position, and the task succeeds. Otherwise it fails and result is
 * left unchanged. Null tile queries and null array entries are skipped.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class PatternContainsPlayer : Conditional
{
    public SharedVector3Int result;

    private MapEntity myEntity;
    private AiSettingsContainer settingsContainer;

    public override TaskStatus OnUpdate()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        if (settingsContainer == null)
        {
            settingsContainer = GetComponent<AiSettingsContainer>();
        }

        Vector3Int myPos = myEntity.GetTilePos();

        for (int i = 0; i < settingsContainer.AttackPattern.Count; i++)
        {
            // Pattern entries are offsets from this entity's tile, so (0,0,1) from (4,0,4) checks
            // (4,0,5).
            Vector3Int pos = myPos + settingsContainer.AttackPattern[i];

            MapEntity[] foundEntities = MapManager.instance.GetEntities(pos);

            if (foundEntities != null)
            {
                for (int j = 0; j < foundEntities.Length; j++)
                {
                    if (foundEntities[j] != null)
                    {
                        // Any damageable entity counts, not only the player, and the entity itself
                        // is found when the pattern includes (0,0,0).
                        if (foundEntities[j].GetComponent<DamageHandler>())
                        {
                            result.Value = pos;
                            return TaskStatus.Success;
                        }
                    }
                }
            }
        }
        return TaskStatus.Failure;
    }
}
