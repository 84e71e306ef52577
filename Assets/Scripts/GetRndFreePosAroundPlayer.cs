/*
 * Asks the map manager for a random free tile within a given radius around the player. On success
 * it stores that tile in a shared position. It fails when no map manager exists or when no tile is
 * returned.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class GetRndFreePosAroundPlayer : Action {
    public SharedVector3Int rndPosAroundPlayer;
    public Vector3Int radiusAroundPlayer = new Vector3Int(5, 1, 5);
    private MapManager mapManager;

    public override void OnStart() {
    }

    public override TaskStatus OnUpdate() {
        if (MapManager.instance == null) return TaskStatus.Failure;

        Vector3Int pos = MapManager.instance.GetRandomFreePosAroundPlayer(radiusAroundPlayer);
        // A zero vector is treated as "nothing found", so the tile at the origin can never be
        // returned as a result.
        if (pos == Vector3Int.zero) return TaskStatus.Failure;

        rndPosAroundPlayer.Value = pos;
        return TaskStatus.Success;
    }
}
