/*
 * Tries the AiSettingsContainer attack pattern as offsets from this entity's tile, in list order,
 * and damages only the first entity found that has a DamageHandler. On a hit it stores the offset
 * used in attackDir and the victim's tile in attackField, so later tasks can aim effects or
 * follow-ups at that spot.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class AttackPattern : Action
{
    MapEntity myEntity;
    public SharedVector3 attackDir;
    public SharedVector3Int attackField;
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

        for (int i = 0; i < aiSettingsContainer.AttackPattern.Count; i++)
        {
            Vector3Int targetField = myPos + aiSettingsContainer.AttackPattern[i];
            MapEntity[] entities = MapManager.instance.GetEntities(targetField);

            // An off-map tile stops the search with Failure, even if later offsets could have hit.
            if (entities == null)
            {
                Debug.LogError("NULL REF ON " + transform.name + " on pos " + transform.position.ToString());
                return TaskStatus.Failure;
            }

            for (int j = 0; j < entities.Length; j++)
            {
                if(entities[j] != null)
                {
                    DamageHandler dh = entities[j].GetComponent<DamageHandler>();
                    if (dh)
                    {
                        dh.RemoveCompleteHealth(aiSettingsContainer.Damage, this.gameObject);
                        attackDir.Value = aiSettingsContainer.AttackPattern[i];
                        // attackField is read from the hit entity rather than computed, so it
                        // holds the tile where that entity reports itself.
                        attackField.Value = entities[j].GetTilePos();
                        return TaskStatus.Success;
                    }
                }
            }
    }

    return TaskStatus.Failure;
    }
}
