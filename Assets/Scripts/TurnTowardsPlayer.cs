/*
 * Behavior Designer action that turns the agent toward the player's tile position and always
 * succeeds.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;


public class TurnTowardsPlayer : BehaviorDesigner.Runtime.Tasks.Action
{
    public override void OnStart()
    {
    }
    public override TaskStatus OnUpdate()
    {
        Vector3 lookAtDir = MathHelper.GetClampedDir(MapManager.instance.GetCurrentPlayerPos(), transform.position);
        // Casting to int truncates toward zero, so (0.7, 0, -1) becomes (0, 0, -1).
        Vector3Int lookAtDirInt = new Vector3Int((int)lookAtDir.x, (int)lookAtDir.y, (int)lookAtDir.z);
        transform.LookAt(transform.position + lookAtDirInt);
        return TaskStatus.Success;
    }
}
