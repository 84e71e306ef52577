using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows only the upgrade store categories whose tool type the player has collected, and tells
/// listeners (UpgradeNavigationSetup) when the visible categories changed.
/// </summary>
public class UpgradeCategoryManager : MonoBehaviour
{
    [SerializeField] private UpgradeStoreCategoryGrp[] categories;

    private List<UpgradeType> collectedToolTypes = new List<UpgradeType>();

    public Action OnRefreshed;

    private void OnValidate()
    {
        if (categories == null || categories.Length == 0)
        {
            categories = GetComponentsInChildren<UpgradeStoreCategoryGrp>(true);
        }
    }

    private void OnEnable()
    {
        DrinkStorage.OnItemAdded += ToolAdded;
    }

    private void OnDisable()
    {
        DrinkStorage.OnItemAdded -= ToolAdded;
    }

    private void Start()
    {
        Refresh();
    }

    /// <summary>
    /// Only a tool type not seen before changes the categories.
    /// </summary>
    private void ToolAdded(DrinkStorage storage, ToolBase tool, DrinkSetupUi slot)
    {
        if (!collectedToolTypes.Contains(tool.UpgradeType))
        {
            collectedToolTypes.Add(tool.UpgradeType);
            Refresh();
        }
    }

    private void Refresh()
    {
        foreach (var category in categories)
        {
            category.gameObject.SetActive(collectedToolTypes.Contains(category.upgradeType));
        }
        OnRefreshed?.Invoke();
    }
}
