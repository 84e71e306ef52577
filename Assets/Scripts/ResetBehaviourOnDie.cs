/*
 * Takes part in temporary saves for a behaviour tree. Saving returns the tree variable named by
 * variableName. Applying a save sets that variable to 0 whatever was saved.
 */
using JalveNor.Lorvatix.Saving;
using BehaviorDesigner.Runtime;
using UnityEngine;

public class ResetBehaviourOnDie : MonoBehaviour, ITempSaveable
{
    [SerializeField] private BehaviorTree tree;
    [SerializeField] private string variableName = "pathID";

    int value;
    public object GetSaveInfos()
    {
        Debug.Log(tree.GetVariable(variableName));
        return tree.GetVariable(variableName);       
    }

    public void ApplySave(object _infos)
    {
        
        Debug.Log(_infos);

        // The passed save data is only logged; the value written is always 0.
        tree.SetVariableValue(variableName, 0);
       
    }
}
