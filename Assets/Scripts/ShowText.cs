using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Has no effect and always succeeds.
/// </summary>
public class ShowText : Action {


	

    public override void OnStart() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
