/*
 * Shows the upgrades held in an UpgradeStorage as a row of toggle slots, and lets the player equip
 * or unequip them by clicking. Slots are filled in order as the storage reports new upgrades, and
 * they are highlighted to match the storage's active list. Hovering a slot shows its icon,
 * localized name, description and storage space. Clicks go to the storage, which decides whether
 * an upgrade fits, and a timed feedback label reports the result.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// displays all equipd upgrades
/// </summary>
public class UpgradeUi : MonoBehaviour
{
    [SerializeField] private RectTransform parent;
    [SerializeField] private UpgradeUiToggle[] upgradeToggles;

    [SerializeField] private TextMeshProUGUI nameLabel;
    [SerializeField] private TextMeshProUGUI descriptionStats;
    [SerializeField] private LocalizeStringEvent nameLabelLoc;
    [SerializeField] private LocalizeStringEvent descriptionLoc;
    [SerializeField] private Image descriptionIcon;

    [SerializeField] private UpgradeStorage upgradeStorage;

    [SerializeField] private TimedText feedBackLabel;

    [SerializeField] private LocalizedString notEnoughSpaceFeedback;
    [SerializeField] private LocalizedString equipedFeedback;
    [SerializeField] private LocalizedString unEquipedFeedback;

    private void OnValidate()
    {
        // Editor-only: collects child toggles when none are assigned.
        if (upgradeToggles == null || upgradeToggles.Length == 0)
        {
            upgradeToggles = GetComponentsInChildren<UpgradeUiToggle>();
        }
    }

    /// <summary>
    /// These subscriptions are undone in OnDisable, so a disabled panel ignores hovers, clicks and
    /// storage updates.
    /// </summary>
    private void OnEnable()
    {
        foreach (var item in upgradeToggles)
        {
            item.OnMouseoverElement += UpdateDescription;
            item.OnMouseClickedElement += UpgradeClicked;
        }

        upgradeStorage.OnActiveUpgradesUpdated += UpdateSelection;
        upgradeStorage.OnAddedNewUpgrade += AddUpgrade;
    }

    private void OnDisable()
    {
        foreach (var item in upgradeToggles)
        {
            item.OnMouseoverElement -= UpdateDescription;
            item.OnMouseClickedElement -= UpgradeClicked;
        }

        upgradeStorage.OnActiveUpgradesUpdated -= UpdateSelection;
        upgradeStorage.OnAddedNewUpgrade -= AddUpgrade;
    }

    private void Start()
    {
        foreach (var item in upgradeToggles)
        {
            // Slots without preassigned data start hidden until AddUpgrade fills them.
            if (item.UpgradeData == null)
            {
                item.SetEmpty();
            }
        }
        UpdateSelection(upgradeStorage.ActiveUpgrades);
    }


    private void UpdateSelection(List<UpgradeData> activeUpgrades)
    {
        for (int i = 0; i < upgradeToggles.Length; i++)
        {
            var upgrade = upgradeToggles[i].UpgradeData;

            // Empty slots have null data, so they stay unselected unless the list holds a null.
            var selected = activeUpgrades.Contains(upgrade);

            upgradeToggles[i].Select(selected);
        }
    }

    void AddUpgrade(UpgradeData upgrade)
    {
        // Fills the first empty slot; when every slot already has data, the new upgrade is not
        // shown.
        foreach (var item in upgradeToggles)
        {
            if (item.UpgradeData == null)
            {
                item.SetupUpgradeData(upgrade);
                return;
            }

        }
    }

    void UpdateDescription(UpgradeData upgradeData)
    {
        // Hovering an empty slot sends null, which leaves the last description in place.
        if (upgradeData == null)
            return;

        descriptionIcon.sprite = upgradeData.SpriteAsset.UiSprite;
        nameLabelLoc.StringReference = upgradeData.GetItemNameLoca();
        nameLabelLoc.RefreshString();
        descriptionStats.text = upgradeData.StorageSpace.ToString();
        descriptionLoc.StringReference = upgradeData.GetShopDescriptionStrin(); ;
        descriptionLoc.RefreshString();
    }

    void UpgradeClicked(UpgradeUiToggle toggle)
    {
        if (toggle.UpgradeData == null)
            return;

        // The toggle's own flag decides the action: selected means unequip, and otherwise the
        // panel tries to equip.
        if (toggle.selected)
        {
            upgradeStorage.DeactivateUpgrade(toggle.UpgradeData);
            toggle.Select(false);
            feedBackLabel.ShowText(unEquipedFeedback.GetLocalizedString());
        }
        else
        {
            var succes = upgradeStorage.TryToActivateUpgrade(toggle.UpgradeData);
            // The slot is highlighted only if the storage accepted the upgrade; a refusal is
            // reported as lack of space.
            toggle.Select(succes);

            if (!succes)
            {
                feedBackLabel.ShowText(notEnoughSpaceFeedback.GetLocalizedString());
            }
            else
            {
                feedBackLabel.ShowText(equipedFeedback.GetLocalizedString());
            }
        }
    }
}
