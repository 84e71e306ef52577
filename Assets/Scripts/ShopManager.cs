/*
 * Runs the shop screen. It shows and hides the canvas as the game state enters or leaves the shop
 * state, fills item slots from a shop setup, updates the description panel on hover and sells on
 * click. Init must be called with the buyer before any purchase, because it stores the player and
 * subscribes to the static slot click and hover events. Buy reports each outcome through
 * OnTransactionDone, and BackToGame raises OnShopClosed before hiding the canvas.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public delegate void ShopClosed();

    public RectTransform toolParent;

    [Header("Shop UI elements for Item")]
    public TMPro.TextMeshProUGUI itemName;
    [SerializeField] LocalizeStringEvent itemNameLoc;

    public TMPro.TextMeshProUGUI itemType;
    public TMPro.TextMeshProUGUI itemDescription;
    [SerializeField] LocalizeStringEvent itemDescriptionLoc;

    public ItemsBase[] itemsOffering;

    [SerializeField] private ShopItem[] itemSlots;

    [Header("UI")]
    [SerializeField] private CanvasGroup shopCanvas;
    public Button buyButton, exitButton;


    [SerializeField] TypeWriter storyText;
    [SerializeField] Image ownerImage;

    [SerializeField] ShopSetup defaultShop;

    private ShopItem selectedItem;
    private IToolUser player;
    public ShopClosed OnShopClosed;

    /// <summary>
    /// Set in Awake, so the last shop manager to awake is the one held here.
    /// </summary>
    public static ShopManager instance;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        GameEventManager.instance.OnStateChanged += ChangedState;

        // The default setup fills the slots before the canvas is hidden.
        SetupShop(defaultShop);
        EnableShop(false);
    }

    private void OnDisable()
    {
        GameEventManager.instance.OnStateChanged -= ChangedState;
    }

    private void ChangedState(GameStates newState)
    {
        if (newState == GameStates.Shop)
        {
            EnableShop(true);
        }

        else
        {
            EnableShop(false);
        }
    }

    public void Init(IToolUser _player)
    {
        ShopItem.OnClickedItem += ShopItemSelected;
        ShopItem.OnMouseEnter += ShopItemHover;

        this.player = _player;

        exitButton.onClick.AddListener(BackToGame);
    }

    public void SetupShop(ShopSetup setup)
    {
        RefreshItems(setup.ItemstoBuy);

        LocalizedString shopText = setup.GetLocaString();
        if (shopText != null && !shopText.IsEmpty)
        {
            storyText.SetText(shopText.GetLocalizedString());
        }
        else
        {
            Debug.LogWarning("no ShopText for " + setup.name);
        }

        // A missing sprite only logs an error, and the previous owner image stays in place.
        if (setup.GetOwnerSprite())
        {
            ownerImage.sprite = setup.GetOwnerSprite();
        }
        else
        {
            Debug.LogError("Now shopownersprite Set for " + setup.name);
        }
    }

    private void RefreshItems(ItemsBase[] items)
    {
        // Items are ordered by type and then placed into slots in that order. With 3 items and 5
        // slots, slots 0 to 2 are filled and slots 3 and 4 are marked empty. Items beyond the slot
        // count are not shown.
        this.itemsOffering = items.OrderBy(i => i.ItemType).ToArray();

        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (i < itemsOffering.Length)
            {
                itemSlots[i].Init(itemsOffering[i]);
                itemSlots[i].SetEmpty(false);
            }

            else
            {
                itemSlots[i].SetEmpty(true);
            }
        }
    }

    private void OnDestroy()
    {
        ShopItem.OnClickedItem -= ShopItemSelected;
        ShopItem.OnMouseEnter -= ShopItemHover;
        exitButton.onClick.RemoveListener(BackToGame);
    }

    private void ClearText()
    {
        this.itemDescription.text = "";
        this.itemType.text = "";
        // The name text is cleared through the text component on the localized-name object.
        this.itemNameLoc.GetComponent<TMPro.TextMeshProUGUI>().text = "";
    }
    /// <summary>
    /// Hovering also sets selectedItem, as a click does, and Buy prices and collects from that
    /// slot.
    /// </summary>
    private void ShopItemHover(ShopItem shopItem)
    {
        // Hovering an empty slot clears the panel and leaves the selection as it was.
        if (shopItem.Item == null)
        {
            ClearText();
            return;
        }

        for (int i = 0; i < itemSlots.Length; i++)
        {
            // Only a slot belonging to this shop updates the panel.
            if (itemSlots[i] == shopItem)
            {
                this.itemNameLoc.StringReference = shopItem.GetNameLoc();
                itemNameLoc.RefreshString();

                if (shopItem.Item)
                {
                    this.itemType.text = shopItem.Item.ItemType.ToString();
                    this.selectedItem = shopItem;
                }

                this.itemDescriptionLoc.StringReference = shopItem.GetDescriptionLoc();
                itemDescriptionLoc.RefreshString();
            }
        }
    }

    /// <summary>
    /// Pairs the item with the result passed to OnTransactionDone.
    /// </summary>
    public struct ShopTransaction
    {
        public ItemsBase itemsToBuy;
        public TransactionResult transactionResult;

        public ShopTransaction(ItemsBase item, TransactionResult result)
        {
            this.itemsToBuy = item;
            this.transactionResult = result;
        }
    }

    public Action<ShopTransaction> OnTransactionDone;
    [SerializeField] LocalizedStringTable _localizedStringTable;

    public enum TransactionResult
    {
        success,
        notEnoughMoney,
        allreadyOwning
    }

    /// <summary>
    /// A click on an empty slot does nothing. Otherwise it selects the slot and buys immediately.
    /// </summary>
    private void ShopItemSelected(ShopItem _shopItem)
    {
        if (_shopItem.Item != null)
        {
            selectedItem = _shopItem;
            Buy(_shopItem.Item);
        }
    }

    private void DeselectAllItems()
    {
        selectedItem = null;
        foreach (var item in itemSlots)
        {
            item.SelectMe(false);
        }

        ClearText();
    }

    /// <summary>
    /// The checks run in order. An item the player cannot collect reports allreadyOwning, then too
    /// little money reports notEnoughMoney. Only after both pass is the item collected and its
    /// price subtracted. The price comes from selectedItem, which ShopItemSelected sets to the
    /// clicked slot just before calling.
    /// </summary>
    private void Buy(ItemsBase item)
    {
        Debug.Log("Buy");

        if (!item.CanCollect(player))
        {
            OnTransactionDone?.Invoke(new(selectedItem.Item, TransactionResult.allreadyOwning));
            return;
        }
        if (player.GetUserGameObject().GetComponent<ICharacterStats>().GetMoney() < selectedItem.GetPrice())
        {
            OnTransactionDone?.Invoke(new ShopTransaction(selectedItem.Item, TransactionResult.notEnoughMoney));
            return;
        };

        selectedItem.Item.Collect(player);
        player.GetUserGameObject().GetComponent<ICharacterStats>().AddMoney(-selectedItem.GetPrice());

        OnTransactionDone?.Invoke(new ShopTransaction(item, TransactionResult.success));
    }

    /// <summary>
    /// Besides alpha, interactable and blocksRaycasts follow the flag, so the invisible canvas
    /// takes no clicks. Opening also clears any earlier selection and text.
    /// </summary>
    private void EnableShop(bool show)
    {
        if (show)
        {
            shopCanvas.alpha = 1;
            DeselectAllItems();
        }

        else
        {
            shopCanvas.alpha = 0;
        }

        shopCanvas.interactable = show;
        shopCanvas.blocksRaycasts = show;
    }

    private void BackToGame()
    {
        OnShopClosed?.Invoke();
        EnableShop(false);
    }
}
