/*
 * One slot in the shop grid. Init fills the slot from an item with its price, picture and a type
 * icon, and SetEmpty clears or shows it. Pointer and navigation events go out through three static
 * actions shared by all slots, which listeners such as the tooltip subscribe to. An empty slot
 * ignores clicks, hovers and submits.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ShopItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    ItemsBase item;
    bool isEmpty = true;

    public TextMeshProUGUI priceLabel;
    public Image toolImage;
    public Image typeIndicator;

    public Sprite toolSprite;
    public Sprite upgradeSprite;
    public Sprite enhancementSprite;
    public Button button;
    public Image selector;

    /// <summary>
    /// Static, so one subscription hears every slot. Listeners must remove themselves or they keep
    /// receiving events.
    /// </summary>
    public static Action<ShopItem> OnClickedItem;
    public static Action<ShopItem> OnMouseEnter;
    public static Action<ShopItem> OnMouseExit;

    public bool IsEmpty { get => isEmpty; }
    public ItemsBase Item { get => item; }

    public void Init(ItemsBase itembase)
    {

        if (itembase == null)
        {
            Debug.LogWarning("no itembase here for shop");
        }

        item = itembase;
        priceLabel.text = item.price.ToString() ?? "";

        // With no sprite asset the method stops here, so the image and the type icon keep their
        // earlier values.
        if (item.SpriteAsset == null)
        {
            Debug.LogError(itembase.name + " has no spriteAsset attached");
            return;
        }
        if (item.SpriteAsset.UiSprite == null)
        {
            Debug.LogError(itembase.name + " has no uiSprite attached");
        }


        if (item.SpriteAsset != null)
            toolImage.sprite = item.SpriteAsset.UiSprite;

        // Item and playerswitch both use the tool icon; any other type leaves the icon unchanged.
        if (itembase.ItemType == ItemsBase.ItemTypes.Item)
        {
            typeIndicator.sprite = toolSprite;
        }
        else if (itembase.ItemType == ItemsBase.ItemTypes.Upgrade)
        {
            typeIndicator.sprite = upgradeSprite;
        }
        else if (itembase.ItemType == ItemsBase.ItemTypes.Enhancement)
        {
            typeIndicator.sprite = enhancementSprite;
        }
        else if (itembase.ItemType == ItemsBase.ItemTypes.playerswitch)
        {
            typeIndicator.sprite = toolSprite;
        }



    }

    /// <summary>
    /// Init does not change isEmpty, which starts true. A filled slot therefore also needs
    /// SetEmpty(false) before it reacts to pointer events.
    /// </summary>
    public void SetEmpty(bool isEmpty)
    {
        if (isEmpty)
        {
            priceLabel.text = "";
            // Dropping the item makes the name and description getters return empty values
            // afterwards.
            item = null;
            toolImage.enabled = false;
            typeIndicator.enabled = false;
        }
        else
        {

            toolImage.enabled = true;
            typeIndicator.enabled = true;
        }


        this.isEmpty = isEmpty;
    }

    public int GetPrice()
    {
        return item.price;
    }


    public void SelectMe(bool _selected)
    {

        selector.enabled = _selected;

    }

    public string GetDescription()
    {
        // Uses Unity's object truth test, so a missing or destroyed item gives the empty result.
        return item ? item.GetShopDescription() : "";
    }

    public LocalizedString GetDescriptionLoc()
    {
        return item ? item.GetShopDescriptionStrin() : null;
    }

    public string GetName()
    {

        return item ? item.ItemName : "";
    }

    public LocalizedString GetNameLoc()
    {
        return item ? item.GetItemNameLoca() : null;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isEmpty) return;

        OnClickedItem?.Invoke(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isEmpty) return;

        OnMouseEnter?.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isEmpty) return;

        OnMouseExit?.Invoke(this);
    }

    /// <summary>
    /// Unlike the pointer handlers this does not check isEmpty; the tooltip filters out empty slots
    /// itself.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        OnMouseEnter?.Invoke(this);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (isEmpty) return;
            OnMouseExit?.Invoke(this);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        Debug.Log("Submit" + button.interactable);

        // A keyboard or pad submit counts only while the button is interactable, which the pointer
        // click does not check.
        if (isEmpty || !button.interactable) return;

        OnClickedItem?.Invoke(this);
    }
}
