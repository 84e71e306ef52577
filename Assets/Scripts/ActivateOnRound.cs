/*
 * Succeeds only when the shared round number is one of the values in activeRounds; an empty list
 * always fails.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class ActivateOnRound : Conditional
{
    public SharedInt round;
    public List<int> activeRounds;

    public override TaskStatus OnUpdate()
    {
        if (activeRounds.Contains(round.Value))
            return TaskStatus.Success;

        return TaskStatus.Failure;
    }

}
