/*
 * Behavior tree action that stores the cardinal grid direction from this object toward the
 * player's position when the task starts; OnUpdate always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetDirToPlayer : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int dirToPlayer;
    public override void OnStart()
    {
        Vector3 dir = MapManager.instance.GetCurrentPlayerPos() - transform.position;
        dirToPlayer.Value = VectorHelper.GetCardinalDirection(dir);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
