/*
 * Hides every attack mark through the agent's mark manager and succeeds. The manager is looked up
 * on the first update, and an error is logged if none is found.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class HideAllMarks : Action {
    private AttackMarkManager _manager;

    public override void OnStart() {
    }

    public override TaskStatus OnUpdate() {
        if(_manager == null) {
            _manager = GetComponent<AttackMarkManager>();
        }
        if (_manager == null) {
            Debug.LogError("Attack Mark Manager missing on " + transform.name);
        }

        _manager.HideAllMarks();

        return TaskStatus.Success;
    }


}
