/*
 * Holds the upgrade assets and finds one by UniqueID with a linear scan. It returns the first
 * match, or logs an error and returns null when nothing matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UpgradeLib", menuName ="Upgrades/UpgradeDatabase")]
public class UpgradeLib : ScriptableObject
{
    [SerializeField] private UpgradeData[] availableUpgrades;

    public UpgradeData[] GetAvailableTools()
    {
        return availableUpgrades;
    }

    public UpgradeData GetToolViaiD(string toolID)
    {
        foreach (UpgradeData tool in availableUpgrades)
        {
            if (tool.UniqueID == toolID)
            {
                return tool;
            }
        }
        Debug.LogError("Warning " + toolID + " could not be found");
        return null;
    }
}
