/*
 * Whenever the DrivenBehaviour raises OnReset, writes the configured attackState into the behavior
 * tree variable named stateName, so the tree starts again from a chosen attack state.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public class ChangeAttackEnumOnReset : MonoBehaviour
{
    [SerializeField] BehaviorTree tree = null;
    [SerializeField] DrivenBehaviour drivenBehaviour = null;
    [SerializeField] ATTACKSTATES attackState;
    [SerializeField] string stateName = "attackState";

    /// <summary>
    /// In the editor, empty references are filled from the same GameObject; OnEnable needs
    /// drivenBehaviour to be set.
    /// </summary>
    private void OnValidate()
    {
        if (tree == null)
        {
            tree = GetComponent<BehaviorTree>();
        }

        if (drivenBehaviour == null)
        {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }

    }

    private void OnEnable()
    {
        drivenBehaviour.OnReset += Reset;
    }

    private void OnDisable()
    {
        drivenBehaviour.OnReset -= Reset;
    }

    void Reset()
    {
        tree.SetVariableValue(stateName, attackState);
    }
}
