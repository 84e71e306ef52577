/*
 * Behavior Designer action that copies the shared move direction's z and x into two Animator float
 * parameters and then succeeds. OnStart finds and caches the Animator on the shared object, and
 * OnUpdate fails for as long as none was found.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

public class TriggerAnimatorMovedir : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject animatedObject;
    Animator animator;
    public SharedVector3Int moveDirection;
    public string ZValueName = "ZDir";
    public string XValueName = "XDir";
    public override void OnStart()
    {
        if (animator == null)
        {
				animator = animatedObject.Value.GetComponent<Animator>();
        }
        // The field stays null when the object has no Animator, so the lookup runs again on the
        // next OnStart.
        if (animator == null)
        {
            Debug.LogError(transform.name + "Behaviour misses a animator connection");
        }
    }
    public override TaskStatus OnUpdate()
    {
        if (animator == null)
        {
            Debug.LogError(transform.name + "Behaviour misses a animator connection");
            return TaskStatus.Failure;
        }
        animator.SetFloat(ZValueName, moveDirection.Value.z);
        // The y component is not sent to the Animator.
        animator.SetFloat(XValueName, moveDirection.Value.x);
        
        return TaskStatus.Success;
    }
}
