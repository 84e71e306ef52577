/*
 * Hits only the first entity on the shared fieldToAttack tile that has a DamageHandler, using the
 * container's damage and this GameObject as source, and succeeds. Any other entities there are not
 * hit, and a tile without such an entity fails.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackField : Action
{
    public SharedVector3Int fieldToAttack;

    AiSettingsContainer aiSettingsContainer;

    public override void OnStart()
    {
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }
    }

    public override TaskStatus OnUpdate()
    {
        // fieldToAttack is an absolute tile, not an offset from this entity.
        MapEntity[] entities = MapManager.instance.GetEntitiesOnTile(fieldToAttack.Value);

        foreach (MapEntity me in entities)
        {
            if(me != null)
            {
                DamageHandler dh = me.GetComponent<DamageHandler>();
                if(dh != null)
                {
                    dh.RemoveCompleteHealth(aiSettingsContainer.Damage, this.gameObject);
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
    }
}
