/*
 * Action that advances a shared round counter and wraps it to 0 after it passes maxRound, then
 * always succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

public class ManageRounds : Action
{

    public SharedInt round;
    public SharedInt maxRound;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        round.Value += 1;
        // The wrap happens only above maxRound, so with maxRound 3 the rounds cycle 1, 2, 3, 0
        // through maxRound + 1 values.
        if (round.Value > maxRound.Value)
        {
            round.Value = 0;
        }
        return TaskStatus.Success;
    }
}
