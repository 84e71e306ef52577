/*
 * Deals the container's damage to every entity with a DamageHandler in the area MapManager returns
 * around this entity's tile for the given range. It also plays an explosion effect on each tile of
 * that area. All of the work happens once in OnStart, and OnUpdate only reports success.
 */
using System.Collections.Generic;
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AttackRegion : Action
{
    AiSettingsContainer aiSettingsContainer;
    MapEntity myEntity;
    public Vector3Int range = new Vector3Int(1, 0, 1);

    public override void OnStart()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        List<Vector3Int> area = MapManager.instance.GetArea(myEntity.GetTilePos(), this.range);

        foreach(Vector3Int pos in area)
        {
            MapEntity[] entities = MapManager.instance.GetEntities(pos);

            for (int i = 0; i < entities.Length; i++)
            {
                if (entities[i] != null)
                {
                    DamageHandler dh = entities[i].GetComponent<DamageHandler>();
                    if (dh)
                    {
                        dh.RemoveCompleteHealth(aiSettingsContainer.Damage);
                    }
                }
            }

            // The explosion plays on every tile of the area, whether or not anything there was
            // hit.
            FxManager.instance.PlayExplodeFX(pos);
        }

    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
