/*
 * Fills one overview entry with a tool's sprite, name and shop description, then appends the
 * summed values of the upgrades that match the tool's type. SetEmpty hides the entry, and Refresh
 * shows it again, so one item can be reused.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToolsOverviewItem : MonoBehaviour
{
    [SerializeField] private Image toolImage;
    [SerializeField] private TextMeshProUGUI nameLabel;
    [SerializeField] private TextMeshProUGUI descriptionLabel;

    /// <summary>
    /// Shows the entry and fills it from the tool. Only upgrades whose upgradeType equals the
    /// tool's UpgradeType are counted.
    /// </summary>
    public void Refresh(ToolBase drink, List<ToolUpgrade> toolUpgrades)
    {
        // Reactivates an entry that an earlier SetEmpty call hid.
        gameObject.SetActive(true);
        toolImage.sprite = drink.SpriteAsset.InGameSrite;

        nameLabel.text = drink.ItemName;

        string description = "";

        description += drink.GetShopDescription();

        int loadModifier = 0;
        int damageModifier = 0;
        int areaModifier = 0;
        // Matching upgrades add up, e.g. loadingIncrease 1 and 2 give Loadmodifier 3.
        foreach (ToolUpgrade upgrade in toolUpgrades)
        {
            if (upgrade.upgradeType == drink.UpgradeType)
            {
                loadModifier += upgrade.loadingIncrease;
                damageModifier += upgrade.damageIncrease;
                // The area total comes from patternLevel and is shown as Areamodifier.
                areaModifier += upgrade.patternLevel;
            }
        }

        // The upgrades section is added only if some total is nonzero, so matching upgrades whose
        // values sum to zero add no text.
        if (loadModifier != 0 || damageModifier != 0 || areaModifier != 0)
        {   
            description += "\n"+" AKTIVE UPGRADES:";

            // Each total is listed on its own, so a zero total is left out.
            if (loadModifier != 0) description += " Loadmodifier: "+loadModifier.ToString();
            if (damageModifier != 0) description += " Damagemodifier: "+damageModifier.ToString();
            if (areaModifier != 0) description += " Areamodifier:"+areaModifier.ToString();
        }

        descriptionLabel.text = description;
    }

    public void SetEmpty()
    {
        gameObject.SetActive(false);
    }
}
