/*
 * Picks a random move direction whose neighbouring tile MapManager reports as walkable and
 * grounded. It stores that direction, not the tile, in walkDir. The task fails when no direction
 * qualifies.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class GetPossibleWalkDirection : Action
{
    MapEntity mapEntity;
    public SharedVector3Int walkDir;
    AiSettingsContainer aiSettingsContainer;



    public override void OnStart()
    {
        if (mapEntity == null)
            mapEntity = GetComponent<MapEntity>();
    }

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null)
            aiSettingsContainer = GetComponent<AiSettingsContainer>();



        List<Vector3Int> possibleDirections = new List<Vector3Int>();
        foreach (Vector3Int dir in aiSettingsContainer.MoveDirections)
        {
            Vector3Int targetDir = mapEntity.GetTilePos() + dir;
            if (MapManager.instance.IsWalkable(targetDir) && MapManager.instance.IsGrounded(targetDir))
            {
                possibleDirections.Add(dir);
            }
        }

        if (possibleDirections.Count == 0)
        {
            return TaskStatus.Failure;
        }

        // The integer overload of Random.Range excludes the upper bound, so each listed direction
        // is equally likely; three options give 0, 1 or 2.
        int rnd = Random.Range(0, possibleDirections.Count);
        walkDir.SetValue(possibleDirections[rnd]);

        return TaskStatus.Success;
    }


}
