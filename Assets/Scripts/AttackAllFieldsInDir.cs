using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

/// <summary>
/// Damages every entity along each attack direction up to nine tiles out, or to the first tile
/// that blocks it, all in OnStart, so OnUpdate only reports success.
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
        // The ray ends at a tile with a solid entity that takes no damage, and where it leaves the
        // map.
        for (int i = 1; i < maxDistance; i++)
        {
            Vector3Int pos = myEntity.GetTilePos() + i * d;
            MapEntity[] entities = MapManager.instance.GetEntities(pos);
            if (entities == null || DamageEntitiesOrBreak(entities))
                break;
        }
    }

    private bool DamageEntitiesOrBreak(MapEntity[] entities)
    {
        bool blocked = false;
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
                    // The rest of this tile is still hit; the direction ends after it.
                    blocked = true;
                }
            }
        }
        return blocked;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
