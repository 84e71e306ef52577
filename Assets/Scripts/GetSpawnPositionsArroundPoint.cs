/*
 * Shifts the spawn-pattern offsets from the settings component onto a shared centre tile. It
 * publishes the results as an array with one entry per offset, in pattern order.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class GetSpawnPositionsArroundPoint : Action {
    public SharedVector3Int center;
    public SharedVector3IntArray targetPatternPositions;
    private AiSettingsContainer _aiSettingsContainer;

    public override void OnStart() {
        if (_aiSettingsContainer == null) {
            _aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }
    }

    public override TaskStatus OnUpdate() {
        List<Vector3Int> targets = new List<Vector3Int>();
        // The centre is read on each update, so moving it between runs moves every output
        // position. An empty pattern yields an empty array.
        for (int i = 0; i < _aiSettingsContainer.SpawnPattern.Count; i++) {
            targets.Add(_aiSettingsContainer.SpawnPattern[i] + center.Value);
        }

        targetPatternPositions.Value = targets.ToArray();
        return TaskStatus.Success;
    }

}
