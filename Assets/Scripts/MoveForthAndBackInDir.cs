/*
 * Action that reports Success immediately without moving anything.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class MoveForthAndBackInDir : Action
{
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
