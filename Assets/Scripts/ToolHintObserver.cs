using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports tools and upgrades the player gets for the first time, so a hint popup can show them.
/// </summary>
public class ToolHintObserver : MonoBehaviour
{
    [SerializeField] private UpgradeStorage upgradeStorage;

    private List<ToolBase> toolsHinted = new List<ToolBase>();

    public Action<ItemsBase> OnNewToolAdded;
    public Action<ItemsBase> OnUpgradeAdded;

    private void OnEnable()
    {
        DrinkStorage.OnItemAdded += ToolAdded;
        upgradeStorage.OnAddedNewUpgrade += UpgradeAdded;
    }

    private void OnDisable()
    {
        DrinkStorage.OnItemAdded -= ToolAdded;
        upgradeStorage.OnAddedNewUpgrade -= UpgradeAdded;
    }

    /// <summary>
    /// A tool that fills a slot again later is not reported a second time.
    /// </summary>
    private void ToolAdded(DrinkStorage storage, ToolBase tool, DrinkSetupUi slot)
    {
        if (!toolsHinted.Contains(tool))
        {
            toolsHinted.Add(tool);
            OnNewToolAdded?.Invoke(tool);
        }
    }

    /// <summary>
    /// UpgradeStorage refuses duplicates, so every upgrade it adds is new.
    /// </summary>
    private void UpgradeAdded(UpgradeData upgrade)
    {
        OnUpgradeAdded?.Invoke(upgrade);
    }
}
