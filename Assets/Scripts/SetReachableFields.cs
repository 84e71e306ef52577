/*
 * On start, builds the tiles this entity could move to and stores them in a shared array. For each
 * configured move direction it steps outward from 1 to WalkSteps tiles and keeps each tile the map
 * reports walkable for a walking enemy, then appends the current tile as a stay option.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;
using UnityEngine;

public class SetReachableFields : Action {
    private AiSettingsContainer settingsContainer;
    private MapEntity myEntity;

    public SharedVector3IntArray reachablePositions;

    public override void OnStart() {
        if (settingsContainer == null) {
            settingsContainer = GetComponent<AiSettingsContainer>();
        }

        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        List<Vector3Int> positions = new List<Vector3Int>();
        foreach (Vector3Int dir in settingsContainer.MoveDirections) {
            // A blocked tile does not end this loop, so a walkable tile beyond it in the same
            // direction is still added.
            for (int i = 1; i <= settingsContainer.WalkSteps; i++) {

                // Example: at (2,0,5) with direction (1,0,0) and WalkSteps 2, the tiles (3,0,5)
                // and (4,0,5) are checked.
                Vector3Int newPos = myEntity.GetTilePos() + i * dir;

                bool isWalkable = MapManager.instance.IsWalkableForWalkingEnemy(newPos);
                bool noDrivenCursorOnField = true;

                if (isWalkable && noDrivenCursorOnField) {
                    positions.Add(newPos);
                }
            }
        }

        //optional stay on same pos variant
        positions.Add(myEntity.GetTilePos());

        // The current tile is appended every time, so the stored array is never empty.
        reachablePositions.Value = positions.ToArray();
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
