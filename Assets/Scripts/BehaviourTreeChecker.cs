/*
 * Whenever inspector values change, this fills in the BehaviorTree from the same object if it is
 * unassigned, and forces its StartWhenEnabled flag off.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class BehaviourTreeChecker : MonoBehaviour
{
    [SerializeField] private BehaviorTree behaviorTree;

    private void OnValidate()
    {
        if (behaviorTree == null)
        {
            behaviorTree = GetComponent<BehaviorTree>();
        }

        // This runs after the lookup, so a tree found automatically is corrected too.
        if (behaviorTree != null && behaviorTree.StartWhenEnabled)
        {
            Debug.LogWarning($"{transform.name}'s BehaviorTree 'StartWhenEnabled' was set to false automatically.", this);
            behaviorTree.StartWhenEnabled = false;
        }
    }
}
