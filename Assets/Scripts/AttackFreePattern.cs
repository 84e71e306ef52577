/*
 * Attacks the absolute tiles in the shared attackFields array, in order, and stops at the first
 * entity that has a DamageHandler. That entity takes the container's damage with this GameObject
 * as source. Unlike the pattern-based attacks, these positions are not offset by this entity's
 * tile.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackFreePattern : Action
{
    MapEntity myEntity;
    public SharedVector3IntArray attackFields;
    AiSettingsContainer aiSettingsContainer;

    public override void OnStart()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }
    }

    public override TaskStatus OnUpdate()
    {

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        Vector3Int myPos = myEntity.GetTilePos();

        // Order matters: only the first target found is damaged, so earlier entries take priority.
        for (int i = 0; i < attackFields.Value.Length; i++)
        {
            MapEntity[] entities = MapManager.instance.GetEntities(attackFields.Value[i]);

            // A single off-map tile ends the whole task with Failure, so tiles later in the array
            // are never tried.
            if (entities == null)
            {
                Debug.LogError("NULL REF ON " + transform.name + " on pos " + transform.position.ToString());
                return TaskStatus.Failure;
            }

            for (int j = 0; j < entities.Length; j++)
            {
                if (entities[j] != null)
                {
                    DamageHandler dh = entities[j].GetComponent<DamageHandler>();
                    if (dh)
                    {
                        dh.RemoveCompleteHealth(aiSettingsContainer.Damage, this.gameObject);
                        return TaskStatus.Success;
                    }
                }
            }
        }

        return TaskStatus.Failure;
    }
}
