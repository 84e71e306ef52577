/*
 * On start, nudges the shared aim direction sideways by a random amount up to maxSpread, then
 * succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class SpreadAimDir : Action {
    public SharedVector3 aimDir;
    public float maxSpread = 0.9f;

    public override void OnStart() {
        // Crossing with up gives a horizontal side vector, e.g. aim (0,0,1) gives (-1,0,0); the
        // result is not normalised.
        Vector3 sideVector = Vector3.Cross(aimDir.Value, Vector3.up);
        float spread = Random.Range(-maxSpread, maxSpread);
        aimDir.Value += (sideVector * spread);
    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
