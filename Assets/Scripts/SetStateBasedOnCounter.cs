/*
 * Each update, sets the shared attack state to stateToSet when the shared counter equals the
 * trigger value.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetStateBasedOnCounter : Action {

    public SharedATTACKSTATES state;
    public SharedInt connectedCounter;
    public SharedInt valueToChangeState;
    public ATTACKSTATES stateToSet;


    public override void OnStart() {
    }

    public override TaskStatus OnUpdate() {
        // Both branches return Success, so the test only decides whether the state changes:
        // counter 3 with trigger 3 sets it, counter 2 leaves it.
        if(connectedCounter.Value == valueToChangeState.Value) {
            state.Value = stateToSet;
            return TaskStatus.Success;
        } else {
            return TaskStatus.Success;
        }
    }
}
