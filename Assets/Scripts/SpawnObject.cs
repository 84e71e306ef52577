/*
 * Each update, asks the AISpawnablePool on this object to spawn at the shared tile position;
 * OnStart finds and caches that pool, so it must run first.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;

public class SpawnObject : Action {
    [SerializeField]
    private SharedVector3Int tilePos;
    private AISpawnablePool pool;

    public override void OnStart() {
        if (pool == null) {
            pool = GetComponent<AISpawnablePool>();
        }

        // A missing pool is only logged with the object's name; the start itself does not stop.
        if (pool == null) {
            Debug.LogError("No AiSpawnablePool attached to " + transform.name);
        }
    }

    public override TaskStatus OnUpdate() {
        pool.SpawnDriven(tilePos.Value);

        return TaskStatus.Success;
    }
}
