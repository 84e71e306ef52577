using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stages the player has cleared, kept in the save file. The scene holds the start menu as the
/// first entry, so a new save has exactly one (see StartMenuManager.FirstStart).
/// </summary>
[RequireComponent(typeof(SaveableEntity))]
public class ProgressStore : MonoBehaviour, ISave
{
    [SerializeField] private List<string> clearedStages = new List<string>();

    public string[] ClearedStages => clearedStages.ToArray();

    public void AddToClearedStages(string stageName)
    {
        if (!clearedStages.Contains(stageName))
        {
            clearedStages.Add(stageName);
        }
    }

    public object CapturePersistantState()
    {
        return clearedStages.ToArray();
    }

    public void RestorePersistentState(object state)
    {
        if (state != null)
        {
            clearedStages = new List<string>((string[])state);
        }
    }
}
