/*
 * Drives one shop entry for an upgrade: it shows the price and icon from its UpgradeData and tints
 * the icon by ownership state. Pointer clicks, hovers, gamepad selection and submit are all turned
 * into static events. Because those events are static, one subscriber hears every item and
 * receives the item itself as the argument. Buying hands the upgrade to the buyer through Collect
 * and then charges the price to the buyer's character stats.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UpgradeItemUI : MonoBehaviour, IPointerClickHandler, ISelectHandler, IPointerEnterHandler, IPointerExitHandler, IDeselectHandler, ISubmitHandler
{
    [SerializeField] private bool unlockedFromBeginning;
    public UpgradeData upgradeData;
    public TextMeshProUGUI priceLabel;
    public Image toolImage;
    public Button button;
    public Image selector;

    public delegate void Clicked(UpgradeItemUI _shopItem);
    public Clicked OnCLicked;
    public static Action<UpgradeItemUI> OnClickedItem;
    public static Action<UpgradeItemUI> OnMouseEnter;
    public static Action<UpgradeItemUI> OnMouseExit;
    [SerializeField] private UpgradeItemUI[] neighbours;

    /// <summary>
    /// CanBeBought and GetItemState read this value, but editing it in the inspector does not
    /// recolour the icon; the recolouring happens only in SetState.
    /// </summary>
    [SerializeField] ItemState itemState = ItemState.locked;
    public bool IsEmpty => isEmpty;
    public UpgradeItemUI[] Neighbours => neighbours;
    public bool UnlockedFromBeginning => unlockedFromBeginning;

	private bool isEmpty = true;

    public enum ItemState
    {
        owning = 0,
        unlocked = 1,
        locked = 2
    }

	public void Start()
	{
		// A price of 0 hides the label rather than showing "0".
		if (upgradeData.price != 0)
		{
			priceLabel.text = upgradeData.price.ToString()  ;
		}
		else
		{
			priceLabel.enabled = false;
		}

		if (upgradeData.SpriteAsset == null)
		{
            Debug.LogWarning(upgradeData.name + " has no spriteAsset attached");
		}

        if (upgradeData.SpriteAsset.UiSprite == null)
        {
            Debug.LogWarning(upgradeData.name + " has no uiSprite attached");
        }

		toolImage.sprite = upgradeData.SpriteAsset.UiSprite;
	}

	void OnValidate()
	{
		if (upgradeData == null)
		{
			Debug.LogError(upgradeData?.ToString() + " data missing on " + transform.name);
			return;
		}

		if (upgradeData.price != 0)
		{
			priceLabel.text = upgradeData.price.ToString() ;
		}
		else
		{
			priceLabel.enabled = false;
		}

		if (upgradeData.SpriteAsset == null)
        {
            Debug.LogError(upgradeData.name + " has no spriteAsset attached" + transform.name);
        }

		if (upgradeData.SpriteAsset.UiSprite == null)
        {
            Debug.LogError(upgradeData.name + " has no uiSprite attached");
        }
        toolImage.sprite = upgradeData.SpriteAsset.UiSprite;
	}


	/// <summary>
	/// Emptying clears the label and drops the data reference, so GetDescription then returns an
	/// empty string. GetPrice and BuyTool dereference upgradeData, so they need an item that is not
	/// empty.
	/// </summary>
	public void SetEmpty(bool isEmpty)
	{
		if (isEmpty)
		{
			priceLabel.text = "";
			upgradeData = null;
			toolImage.enabled = false;
		}
		else
		{
			toolImage.enabled = true;
		}
		this.isEmpty = isEmpty;
	}

    public int GetPrice()
    {
        return upgradeData.price;
    }

    /// <summary>
    /// Collect runs first, then the price is charged by passing its negative to AddMoney on the
    /// buyer's ICharacterStats component. The item's state is not consulted here.
    /// </summary>
    public void BuyTool(IToolUser _buyer)
    {
        upgradeData.Collect(_buyer);
        _buyer.GetUserGameObject().GetComponent<ICharacterStats>().AddMoney(-upgradeData.price);
    }

    public void SelectMe(bool _selected)
    {
        selector.enabled = _selected;
    }

    public string GetDescription()
    {

        if (upgradeData)
        {
            return upgradeData.GetShopDescription();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// The icon colour encodes state: black for locked, grey for unlocked and white for owned.
    /// Owning also hides the price. The stored state is updated even for values the switch does not
    /// list.
    /// </summary>
    public void SetState(ItemState itemState)
    {
        switch (itemState)
        {
            case ItemState.locked:
                {
                    toolImage.color = Color.black;
                    break;
                }
            case ItemState.unlocked:
                {
                    toolImage.color = Color.grey;
                    break;
                }
            case ItemState.owning:
                {
                    toolImage.color = Color.white;
                    priceLabel.enabled = false;
                    break;
                }
            default:
                {
                    break;
                }
        }
        this.itemState = itemState;
    }

    /// <summary>
    /// Only the unlocked state can be bought, so locked items and items already owned both return
    /// false.
    /// </summary>
    public bool CanBeBought()
    {
        return itemState == ItemState.unlocked;
    }

    public ItemState GetItemState()
    {
        return itemState;
    }

    public void OnPointerClick(PointerEventData eventData)
	{
        Debug.Log("CLICKED");
        OnClickedItem?.Invoke(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnMouseEnter?.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnMouseExit?.Invoke(this);
    }

	/// <summary>
	/// Draws a line to each neighbour in the Scene view, so the links are visible while editing.
	/// </summary>
	void OnDrawGizmos()
	{
        foreach (var item in neighbours)
        {
            Gizmos.DrawLine(item.transform.position, transform.position);
        }
    }

    /// <summary>
    /// Keyboard or gamepad selection scrolls the enclosing ScrollRect to bring this item into view
    /// over one second. It then raises the same enter event as a mouse hover, so hover listeners
    /// react to either input.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        ScrollRect scrollRect = GetComponentInParent<ScrollRect>();

        StartCoroutine(
        ScrollViewFocusFunctions.FocusOnItemCoroutine(
            scrollRect: scrollRect,
            itemRect: GetComponent<RectTransform>(),
            movementTime: 1f));


        OnMouseEnter?.Invoke(this);
    }

    /// <summary>
    /// Deselect mirrors pointer exit and pairs with the enter event raised in OnSelect.
    /// </summary>
    public void OnDeselect(BaseEventData eventData)
    {
        OnMouseExit?.Invoke(this);
    }

    /// <summary>
    /// Submit raises the same event as a click, but only while the button is interactable.
    /// OnPointerClick makes no such check.
    /// </summary>
    public void OnSubmit(BaseEventData eventData)
    {
        Debug.Log("ON SUBMIT");

        if (!button.interactable)
        {
            return;
        }
        OnClickedItem?.Invoke(this);
    }
}
