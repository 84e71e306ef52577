using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the state of every ITempSaveable in the level as it was at the last save point (level
/// start, save points, start and end of a fight) and hands it back when the level is rewound after
/// a death or a fall.
/// </summary>
public class TempSaveManager : MonoBehaviour
{
    public static TempSaveManager instance;

    /// <summary>
    /// The snapshot of each saveable, taken by the last save.
    /// </summary>
    private Dictionary<ITempSaveable, object> tempSaves = new Dictionary<ITempSaveable, object>();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The level's first save: snapshots of an earlier scene are dropped, then everything is saved.
    /// </summary>
    public void InitOnSceneStart()
    {
        tempSaves.Clear();
        SaveAllTemp();
    }

    /// <summary>
    /// Takes a new snapshot of every active ITempSaveable in the scene. Saveables that are not
    /// active now keep the snapshot of an earlier save.
    /// </summary>
    public void SaveAllTemp()
    {
        var allMonoBehaviours = FindObjectsOfType<MonoBehaviour>();
        for (int i = 0; i < allMonoBehaviours.Length; i++)
        {
            if (allMonoBehaviours[i] is ITempSaveable)
            {
                ITempSaveable saveable = (ITempSaveable)allMonoBehaviours[i];
                tempSaves[saveable] = saveable.GetSaveInfos();
            }
        }
    }

    /// <summary>
    /// Gives every saved object its snapshot back; objects destroyed since are skipped.
    /// </summary>
    public void ResetAll()
    {
        foreach (var save in tempSaves)
        {
            if ((MonoBehaviour)save.Key == null)
            {
                continue;
            }
            save.Key.ApplySave(save.Value);
        }
    }
}
