/*
 * On start, writes the inspector-set stateToSet into the shared attack state; the update then
 * succeeds without further work.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetAttackState : Action {

    public SharedATTACKSTATES curAttackState;

    public ATTACKSTATES stateToSet;



    public override void OnStart() {
        curAttackState.Value = stateToSet;
    }

    public override TaskStatus OnUpdate() {

        return TaskStatus.Success;

    }
}
