/*
 * Damages every entity with a DamageHandler on every tile in the shared fieldsToAttack array,
 * using the container's damage and this GameObject as source. It always succeeds, even when
 * nothing was hit.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackFields : Action
{
    public SharedVector3IntArray fieldsToAttack;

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
        // Positions are absolute tiles, and a tile listed twice is hit twice.
        foreach (Vector3Int pos in fieldsToAttack.Value)
        {
            MapEntity[] entities = MapManager.instance.GetEntitiesOnTile(pos);

            foreach (MapEntity me in entities)
            {
                if (me != null)
                {
                    DamageHandler dh = me.GetComponent<DamageHandler>();
                    if (dh != null)
                    {
                        dh.RemoveCompleteHealth(aiSettingsContainer.Damage, this.gameObject);
                    }
                }
            }
        }
        return TaskStatus.Success;
    }
}
