/*
 * Stores the unit-length direction from this object to the player's position when the task starts,
 * and OnUpdate always succeeds. Unity normalizes a zero offset to zero.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetDirToPlayerNotClamped : Action
{
    public BehaviorDesigner.Runtime.SharedVector3 dirToPlayer;
    public override void OnStart()
    {
        Vector3 dir = MapManager.instance.GetCurrentPlayerPos() - transform.position;
        dir = dir.normalized;
        dirToPlayer.Value = dir;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
