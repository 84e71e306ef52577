/*
 * Keeps a row of HUD slot images in step with the upgrade storage, showing each slot as filled,
 * empty or not available. Start subscribes to both storage events and then draws once straight
 * away, so the slots are correct before any event fires. OnDestroy removes both handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeHudSlotVisibilityManager : MonoBehaviour
{
    #region privates and serialized
    [SerializeField] private UpgradeStorage upgradeStorage;
    [SerializeField] private RectTransform slotsParent;
    [SerializeField] OnOffImage[] onOffImages;
	#endregion

	private void OnValidate()
	{
        if (onOffImages == null || onOffImages.Length == 0)
        {
            onOffImages = slotsParent.GetComponentsInChildren<OnOffImage>();
        }
    }
	private void Start()
	{
		upgradeStorage.OnSpaceChanged += StorageUpdatedUpgrades;
		upgradeStorage.OnActiveUpgradesUpdated += StorageUpdatedUpgrades;
		StorageUpdatedUpgrades(upgradeStorage.ActiveUpgrades);
	}

    private void OnDestroy()
    {
		upgradeStorage.OnActiveUpgradesUpdated -= StorageUpdatedUpgrades;
		upgradeStorage.OnSpaceChanged -= StorageUpdatedUpgrades;
	}

    /// <summary>
    /// Slots are assigned in index order. For example, if active upgrades use 3 space and the
    /// storage allows 5, slots 0–2 are filled, 3–4 are empty, and every later slot is not
    /// available.
    /// </summary>
    private void StorageUpdatedUpgrades(List<UpgradeData> upgradeData)
    {
        int activeSlots = 0;
        foreach (var item in upgradeData)
        {
            activeSlots += item.StorageSpace;
        }

        for (int i = 0; i < onOffImages.Length; i++)
        {
            if (i < activeSlots)
            {
                onOffImages[i].SetFilled(true);
            }
            else if (i < upgradeStorage.SpaceAvailable)
            {
                onOffImages[i].SetFilled(false);
            }
            else
            {
                onOffImages[i].SetNotAvailable();
            }
        }
    }

    private void SetAvailableSlotsVisible()
    {
        for (int i = 0; i < onOffImages.Length; i++)
        {
            if (i >= upgradeStorage.SpaceAvailable)
            {
                onOffImages[i].SetNotAvailable();
            }
        }
    }
}
