/*
 * Each update, finds and caches the ForeshadowBase on this object and hands it the configured
 * foreshadow type, then succeeds; the lookup happens in OnUpdate, not OnStart.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Behaviours;

public class SetForeShadow : Action {

    private ForeshadowBase foreShadow;

    public ForeShadowTypes foreShadowType;


    public override void OnStart() {

    }

    // Update is called once per frame
    public override TaskStatus OnUpdate() {
        if(foreShadow == null) {
            foreShadow = GetComponent<ForeshadowBase>();
        }

        foreShadow.SetForeShadow(foreShadowType);
        return TaskStatus.Success;
    }
}
