using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

/// <summary>
/// Damages every entity along each attack direction up to nine tiles out, all in OnStart, so
/// OnUpdate only reports success.
/// </summary>
public class AttackAllFieldsInDir : Action
{
    public int damage = 5;
    public SharedVector3IntArray attackDirections;
    MapEntity myEntity;

    public override void OnStart()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        // With i starting at 1 and stopping below 10, a direction (1,0,0) reaches offsets 1
        // through 9.
        int maxDistance = 10;

        foreach(Vector3Int dir in attackDirections.Value)
        {
            DoDamageInDirection(maxDistance, dir);
        }
        
    }

    private void DoDamageInDirection(int maxDistance, Vector3Int d)
    {
        // The ray continues past solid entities, because the break in DamageEntitiesOrBreak only
        // leaves that tile's loop.
        for (int i = 1; i < maxDistance; i++)
        {
            Vector3Int pos = myEntity.GetTilePos() + i * d;
            MapEntity[] entities = MapManager.instance.GetEntities(pos);
            DamageEntitiesOrBreak(entities);
        }
    }

    private void DamageEntitiesOrBreak(MapEntity[] entities)
    {
        foreach (MapEntity e in entities)
        {
            if (e != null)
            {
                DamageHandler dh = e.GetComponent<DamageHandler>();

                if (dh)
                {
                    dh.RemoveCompleteHealth(damage);
                }
                else if (e.IsSolid)
                {
                    // This stops checking the rest of this tile only, not the rest of the
                    // direction.
                    break;
                }
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
