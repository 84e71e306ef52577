/*
 * Each update copies the player's current position into the shared aimPos and succeeds in the same
 * tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetAimPos : Action {

    public SharedVector3 aimPos;

    public override void OnStart() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        aimPos.Value = (Vector3)MapManager.instance.GetCurrentPlayerPos();
        return TaskStatus.Success;
    }
}
