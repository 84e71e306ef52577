/*
 * Starts one camera shake through CamShake when the task starts, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class CameraShake : Action
{
    public override void OnStart()
    {
        CamShake.instance.Shake(0.3f, 0.3f);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
