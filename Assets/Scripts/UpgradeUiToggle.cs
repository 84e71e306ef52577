/*
 * One upgrade slot that forwards pointer hover and press events to its listeners and switches its
 * hover and selection images. Its icon is hidden while the slot is empty and shown once upgrade
 * data is set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;

public class UpgradeUiToggle : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler
{
    public UpgradeData UpgradeData => upgradeData;
    [SerializeField] UpgradeData upgradeData;

    [SerializeField] Image image;

    [SerializeField] private Image hoverImage;
    [SerializeField] private Image selectedImage;

    public Action<UpgradeData> OnMouseoverElement;
    public Action<UpgradeUiToggle> OnMouseClickedElement;


    /// <summary>
    /// Select keeps this in step with selectedImage; writing it directly leaves the image
    /// unchanged.
    /// </summary>
    public bool selected;



    private void Awake()
    {
        // The hover image starts hidden and is shown only between pointer enter and exit.
        HoverVisuals(false);
    }

    public void SetupUpgradeData(UpgradeData upgradeData)
    {
        this.upgradeData = upgradeData;
        // Re-enables the icon that SetEmpty may have hidden.
        image.sprite = upgradeData.SpriteAsset.UiSprite;
        image.enabled = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Hover();
    }

    private void Hover()
    {
        // Sends null for an empty slot, so listeners must allow for that.
        OnMouseoverElement?.Invoke(upgradeData);
        GameEventManager.instance.HighLightUiItem();
        HoverVisuals(true);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Clicked();
    }

    public void Clicked()
    {
        OnMouseClickedElement?.Invoke(this);
    }

    public void Select(bool selected)
    {
        this.selected = selected;
        selectedImage.enabled = this.selected;
    }

    public void SetEmpty()
    {
        selectedImage.enabled = false;
        image.enabled = false;
    }

    public void HoverVisuals(bool show)
    {
        hoverImage.enabled = show;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HoverVisuals(false);
    }
}
