/*
 * Runs the upgrade shop: a first click selects an unlocked tile and a second click on it buys it
 * for XP taken from the ICharacterStats given to Init. The UniqueIDs in itemsBought drive
 * RereshItemStates, which marks tiles as owned, unlocked or locked. Purchases and resets are
 * announced through the static OnUpgradeBought and OnUpgradeReset events. The same ID list is what
 * the ISave methods store and restore.
 */
using JalveNor.Lorvatix.PlayerRelated;
using Foundation.Tools;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStore : MonoBehaviour, ISave
{
    UpgradeItemUI selectedItem;
    [SerializeField] private TextMeshProUGUI shopDescriptionLabel;
    [SerializeField] private UpgradeItemUI[] shopItems;
    [SerializeField] private Canvas shopCanvas;
    [SerializeField] private Button resetUpgrades;

    /// <summary>
    /// UniqueIDs of upgrades bought in this shop; starting unlocks are not added here.
    /// </summary>
    List<string> itemsBought = new List<string>();
    public static System.Action<UpgradeData> OnUpgradeBought;
    public static System.Action OnUpgradeReset;
    /// <summary>
    /// Null until Init runs, and Buy and Reset dereference it, so Init must come before any
    /// purchase or reset.
    /// </summary>
    private ICharacterStats buyer;

    private void OnValidate()
    {
        // Editor-only refill that rebuilds the list from child tiles when the array is missing or
        // has an empty slot.
        if (shopItems == null || shopItems.Any(element => element == null))
        {
            shopItems = GetComponentsInChildren<UpgradeItemUI>();
        }
    }


    private void OnGameStateChanged(GameStates newState)
    {
        // Only these two states change the canvas; any other state leaves it as it is.
        if (newState == GameStates.Upgradestore)
        {
            shopCanvas.enabled = true;
        }
        else if (newState == GameStates.Gameplay)
        {
            shopCanvas.enabled = false;
        }
    }

    private void OnDisable()
    {
        UpgradeItemUI.OnClickedItem -= OnItemClicked;
        UpgradeItemUI.OnMouseEnter -= OnHover;
        GameEventManager.instance.OnStateChanged -= OnGameStateChanged;
        resetUpgrades.onClick.RemoveListener(Reset);
    }

    private void Start()
    {
        foreach (var i in shopItems)
        {
            i.SelectMe(false);
        }
        RereshItemStates();

        shopCanvas.enabled = false;
        UpgradeItemUI.OnClickedItem += OnItemClicked;
        UpgradeItemUI.OnMouseEnter += OnHover;
        GameEventManager.instance.OnStateChanged += OnGameStateChanged;
        resetUpgrades.onClick.AddListener(Reset);
    }

    /// <summary>
    /// Player has access to this for purchase
    /// </summary>
    public void Init(ICharacterStats characterStats) => buyer = characterStats;

    void OnHover(UpgradeItemUI item)
    {
        SetDescriptionText(item);
    }

    void OnItemClicked(UpgradeItemUI item)
    {
        // Owned and locked tiles ignore clicks, so only unlocked tiles can be selected or bought.
        if (item.GetItemState() == UpgradeItemUI.ItemState.owning || item.GetItemState() == UpgradeItemUI.ItemState.locked)
            return;

        item.SelectMe(true);
        SetDescriptionText(item);

        // When item is already selectedItem, this unselects the tile just highlighted before
        // buying it, so a purchase attempt leaves no tile highlighted.
        if (selectedItem != null)
            selectedItem.SelectMe(false);

        if (selectedItem == item)
        {
            Buy(item);
        }

        selectedItem = item;
    }

    void SetDescriptionText(UpgradeItemUI item)
    {
        var text = item.upgradeData.ItemName;
        text += "\n" + item.upgradeData.GetShopDescription();
        int loadingIncrease = item.upgradeData.GetToolEffektModifier().loadingIncrease;
        int dmgIncrease = item.upgradeData.GetToolEffektModifier().damageIncrease;
        int patternLevelincrease = item.upgradeData.GetToolEffektModifier().patternLevel;

        // Only non-zero modifiers get a line; for example, loading 2, damage 0 and pattern 1 add
        // only the Lademodifier and RangeModifier lines.
        if (loadingIncrease != 0)
            text += "\n Lademodifier: " + loadingIncrease.ToString();
        if (dmgIncrease != 0)
            text += "\n Damagemodifier: " + dmgIncrease.ToString();
        if (patternLevelincrease != 0)
            text += "\n RangeModifier: " + patternLevelincrease.ToString();

        shopDescriptionLabel.text = text;
    }

    void Reset()
    {
        foreach (var item in shopItems)
        {
            // Only bought upgrades are passed to RemoveXP with their price negated; starting
            // unlocks are skipped because their IDs are never in itemsBought.
            if (item.GetItemState() == UpgradeItemUI.ItemState.owning && itemsBought.Contains(item.upgradeData.UniqueID))
            {
                item.SetState(UpgradeItemUI.ItemState.locked);
                buyer.RemoveXP(-item.upgradeData.price);
            }
        }
        // Clearing the list before the refresh makes every tile fall back to its starting or
        // neighbour-derived state.
        itemsBought = new List<string>();
        OnUpgradeReset?.Invoke();
        RereshItemStates();
    }

    void Buy(UpgradeItemUI upgradeItem)
    {
        // A failed check changes nothing, and selectedItem still points at the tile, so the next
        // click on it tries again.
        if (upgradeItem.CanBeBought() && buyer.GetXP() >= upgradeItem.upgradeData.price)
        {
            itemsBought.Add(upgradeItem.upgradeData.UniqueID);
            upgradeItem.SetState(UpgradeItemUI.ItemState.owning);

            // Listeners hear about the purchase before the XP is deducted.
            OnUpgradeBought?.Invoke(upgradeItem.upgradeData);
            buyer.RemoveXP(upgradeItem.upgradeData.price);

            RereshItemStates();
        }
    }

    private void RereshItemStates()
    {
        // First pass: a tile is owned if it starts unlocked or its ID was bought, and locked
        // otherwise.
        foreach (var item in shopItems)
        {
            if (item.UnlockedFromBeginning && !itemsBought.Contains(item.upgradeData.UniqueID))
            {
                item.SetState(UpgradeItemUI.ItemState.owning);
            }
            else if (itemsBought.Contains(item.upgradeData.UniqueID))
            {
                item.SetState(UpgradeItemUI.ItemState.owning);
            }
            else
            {
                item.SetState(UpgradeItemUI.ItemState.locked);
            }
        }

        // Second pass: each locked neighbour of an owned tile becomes unlocked; for example, owned
        // A with locked neighbour B makes B buyable, while B's own neighbours stay locked until B
        // is owned.
        foreach (var item in shopItems)
        {
            if (item.GetItemState() == UpgradeItemUI.ItemState.owning)
            {
                foreach (var neighbour in item.Neighbours)
                {
                    if (neighbour.GetItemState() == UpgradeItemUI.ItemState.locked)
                        neighbour.SetState(UpgradeItemUI.ItemState.unlocked);
                }
            }
        }

    }


    public object CapturePersistantState()
    {
        // Stores the IDs as a string array, the type RestorePersistentState casts back to.
        return itemsBought.ToArray();
    }

    public void RestorePersistentState(object state)
    {
        if (state == null)
        {
            return;
        }
        // A state of any other type throws InvalidCastException here; tiles are not redrawn, so
        // they change at the next RereshItemStates call.
        var boughtIDs = (string[])state;
        itemsBought = new List<string>(boughtIDs);
    }
}
