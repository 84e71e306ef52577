/*
 * Each update, picks one entry of the directions array at random, writes it to the shared dir and
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;
using UnityEngine;

public class SetRandomDir : Action {
    public SharedVector3Int dir;
    public Vector3Int[] directions = new Vector3Int[] {
        Vector3Int.left,
        Vector3Int.right,
        Vector3Int.back,
        Vector3Int.forward
    };

    public override void OnStart() {

    }

    public override TaskStatus OnUpdate() {
        // The int overload excludes the upper bound, so with the four defaults dirNo is 0 to 3 and
        // every entry can be chosen.
        int dirNo = UnityEngine.Random.Range(0, directions.Length);

        dir.Value = directions[dirNo];

        return TaskStatus.Success;
    }
}
