using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a GameObject a stable id in the save file and gathers the state of its ISave components,
/// keyed by their type name.
/// </summary>
public class SaveableEntity : MonoBehaviour
{
    [SerializeField] private string uniqueIdentifier = "";

    public string GetUniqueIdentifier()
    {
        // Without an id set in the scene the object's name keeps the key stable between runs.
        return string.IsNullOrEmpty(uniqueIdentifier) ? gameObject.name : uniqueIdentifier;
    }

    public object CaptureState()
    {
        Dictionary<string, object> state = new Dictionary<string, object>();
        foreach (ISave saveable in GetComponents<ISave>())
        {
            state[saveable.GetType().ToString()] = saveable.CapturePersistantState();
        }
        return state;
    }

    public void RestoreState(object state)
    {
        Dictionary<string, object> stateDict = (Dictionary<string, object>)state;
        foreach (ISave saveable in GetComponents<ISave>())
        {
            string typeString = saveable.GetType().ToString();
            if (stateDict.ContainsKey(typeString))
            {
                saveable.RestorePersistentState(stateDict[typeString]);
            }
        }
    }
}
