/*
 * Attacks the tile reached by adding the shared attackDir to this entity's tile position. Only the
 * first entity there that has a DamageHandler is damaged, with the container's damage.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackFieldInDir : Action
{
    public SharedVector3Int attackDir;
    AiSettingsContainer aiStettingsContainer;
    MapEntity myEntity;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        if(aiStettingsContainer == null)
        {
            aiStettingsContainer = GetComponent<AiSettingsContainer>();
        }

        // Example: standing at (3,0,4) with attackDir (1,0,0) targets (4,0,4); a longer vector
        // jumps further, and the tiles in between are not checked.
        Vector3Int targetField = myEntity.GetTilePos() + attackDir.Value;

        MapEntity[] entities = MapManager.instance.GetEntities(targetField);

        // Off the map (a null query) there is nothing to hit.
        if (entities == null)
            return TaskStatus.Failure;

        for (int i = 0; i < entities.Length; i++)
        {
            if(entities[i] != null)
            {
                DamageHandler dh = entities[i].GetComponent<DamageHandler>();
                if (dh)
                {
                    dh.RemoveCompleteHealth(aiStettingsContainer.Damage);
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
    }
}
