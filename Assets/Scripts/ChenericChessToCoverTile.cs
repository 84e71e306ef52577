/*
 * Does nothing when started and succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class ChenericChessToCoverTile : Action
{
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        return TaskStatus.Success;
    }
}
