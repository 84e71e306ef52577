/*
 * Damages every other enemy standing on the tiles of the AiSettingsContainer attack pattern, taken
 * as offsets from this entity's tile. Components are cached in OnStart. OnUpdate walks each offset
 * and hits each DamageHandlerEnemy there with the container's damage and this GameObject as
 * source. It succeeds if at least one enemy was hit.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class AttackEnemyInPattern : Action
{
    MapEntity myEntity;
    AiSettingsContainer aiSettingsContainer;
    /// <summary>
    /// This entity's own handler, kept so it is never damaged by its own attack, for example
    /// through a (0,0,0) offset in the pattern.
    /// </summary>
    DamageHandlerEnemy myDamge;

    public override void OnStart()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        if (myDamge == null)
            myDamge = GetComponent<DamageHandlerEnemy>();
    }

    public override TaskStatus OnUpdate()
    {

        

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        Vector3Int myPos = myEntity.GetTilePos();
        bool success = false;

        for (int i = 0; i < aiSettingsContainer.AttackPattern.Count; i++)
        {
            Vector3Int targetField = myPos + aiSettingsContainer.AttackPattern[i];
            MapEntity[] entities = MapManager.instance.GetEntities(targetField);

            // A tile off the map is logged and skipped, and the remaining offsets are still
            // attacked.
            if (entities == null)
            {
                Debug.LogError("NULL REF ON " + transform.name + " on pos " + transform.position.ToString());
                continue;
            }

            for (int j = 0; j < entities.Length; j++)
            {
                if (entities[j] != null)
                {
                    DamageHandlerEnemy dh = entities[j].GetComponent<DamageHandlerEnemy>();
                    if (dh)
                    {
                        if(dh != myDamge)
                        {
                            dh.RemoveCompleteHealth(aiSettingsContainer.Damage, this.gameObject);
                            success = true;
                        }
                    }
                }
            }
        }

        // An empty pattern, or tiles holding no other enemy, yield Failure.
        if (success)
            return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
