/*
 * Picks one neighbouring tile at random from the agent's configured move directions. Only offsets
 * whose target tile the map reports as both walkable and grounded are kept, and the task fails
 * when none qualify. The entity and the settings component are looked up on the first update and
 * cached.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;

public class GetRndFreePosFromPattern : Conditional {
    private AiSettingsContainer aiSettingsContainer;
    public SharedVector3Int result;
    private MapEntity mapEntity;

    public override TaskStatus OnUpdate() {
        if (mapEntity == null) mapEntity = GetComponent<MapEntity>();
        if (aiSettingsContainer == null) aiSettingsContainer = GetComponent<AiSettingsContainer>();

        List<Vector3Int> freePositions = new List<Vector3Int>();

        for (int i = 0; i < aiSettingsContainer.MoveDirections.Count; i++) {
            // A zero offset would target the agent's own tile, so it is skipped.
            if (aiSettingsContainer.MoveDirections[i] == Vector3Int.zero) continue;

            Vector3Int aimPos = mapEntity.GetTilePos() + aiSettingsContainer.MoveDirections[i];

            if (MapManager.instance.IsWalkable(aimPos) && MapManager.instance.IsGrounded(aimPos)) {
                freePositions.Add(aimPos);
            }
        }

        if (freePositions.Count == 0) return TaskStatus.Failure;

        // The int overload of Random.Range excludes the upper bound, so every index from 0 to
        // Count-1 is equally likely.
        int rndI = Random.Range(0, freePositions.Count);
        result.Value = freePositions[rndI];

        return TaskStatus.Success;
    }
}
