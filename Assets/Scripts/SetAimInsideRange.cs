/*
 * Behavior tree action that, when started, picks a random tile near the player's current position
 * and writes it to the shared nextAimTilePos. The height is only shifted by yOffset, and OnUpdate
 * succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class SetAimInsideRange : Action {
    public SharedVector3Int nextAimTilePos;
    public Vector3Int rangeSize = new Vector3Int(3, 3, 3);
    public int yOffset;

    public override void OnAwake() {
    }

    public override void OnStart() {
        Vector3 aimPosition = (Vector3)MapManager.instance.GetCurrentPlayerPos();

        // Both bounds are ints, so the integer overload runs and the upper bound is excluded: with
        // rangeSize.x = 3, randX is one of -3 to 2.
        float randX = UnityEngine.Random.Range(-rangeSize.x, rangeSize.x);
        float randZ = UnityEngine.Random.Range(-rangeSize.z, rangeSize.z);
        float finalX = aimPosition.x + randX;
        float finalY = aimPosition.y + yOffset;
        float finalZ = aimPosition.z + randZ;

        Vector3 finalPos = new Vector3(finalX, finalY, finalZ);
        nextAimTilePos.Value = MapManager.instance.WorldToTilePos(finalPos);
    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
