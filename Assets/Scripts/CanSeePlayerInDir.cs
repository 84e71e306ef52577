/*
 * Steps along the shared lookDir from this entity for up to 19 tiles and decides on the first tile
 * that holds any entity. It succeeds if that entity has PlayerStats and fails otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class CanSeePlayerInDir : Conditional
{
    public SharedVector3Int lookDir;
    int checkDistance = 20;
    MapEntity[] entities;

    public override TaskStatus OnUpdate()
    {
        Vector3Int myPos = GetComponent<MapEntity>().GetTilePos();

        for (int i = 1; i < checkDistance; i++)
        {
            Vector3Int checkPos = myPos + lookDir.Value * i;
            entities = MapManager.instance.GetEntities(checkPos);
            // A tile off the map fails the check; empty tiles are passed over.
            if (entities == null)
                return TaskStatus.Failure;
            foreach (MapEntity e in entities)
            {
                if (e != null)
                {
                    if (e.GetComponent<PlayerStats>())
                        return TaskStatus.Success;
                    return TaskStatus.Failure;
                }
            }
        }

        return TaskStatus.Failure;
    }
}
