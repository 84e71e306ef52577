/*
 * Walks from the entity's tile along lookDir one tile at a time and stores the first solid tile in
 * nextSolidPos with Success; it fails when none is found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetNextSolidInDirection : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int lookDir;
    public BehaviorDesigner.Runtime.SharedVector3Int nextSolidPos;
    MapEntity myEnity;
    int maxDistance = 20;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        if (myEnity == null)
            myEnity = GetComponent<MapEntity>();

        // The < bound checks steps 1 through 19 only. A zero lookDir tests the entity's own tile
        // each time.
        for (int step = 1; step < maxDistance; step++)
        {
            Vector3Int currentPos = myEnity.GetTilePos() + lookDir.Value * step;

            if (MapManager.instance.IsSolid(currentPos))
            {
                nextSolidPos.Value = currentPos;
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }
}
