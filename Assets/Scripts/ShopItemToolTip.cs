/*
 * Shows the hovered or selected shop item's name just above it. It listens to ShopItem's static
 * enter and exit events only while enabled.
 */
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using TMPro;

public class ShopItemToolTip : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI label;
    [SerializeField] LocalizeStringEvent labelLoc;
    [SerializeField] Image bgImage;
    [SerializeField] Image schniepelImage;

    private void OnEnable()
    {
        // Static events, so the handlers added here must be removed in OnDisable.
        ShopItem.OnMouseEnter += ShopItem_OnMouseEnter;
        ShopItem.OnMouseExit += ShopItem_OnMouseExit;

        label.text = "";
        bgImage.enabled = false;
        schniepelImage.enabled = false;
    }


    private void OnDisable()
    {
        ShopItem.OnMouseEnter -= ShopItem_OnMouseEnter;
        ShopItem.OnMouseExit -= ShopItem_OnMouseExit;
    }

    private void ShopItem_OnMouseEnter(ShopItem shopItem)
    {
        if (shopItem.IsEmpty) return;

        //get desc of tool and position
        transform.position = shopItem.transform.position + Vector3.up * Screen.height / 10;
        
        // The name goes through the localization component rather than label.text, and is
        // refreshed at once so the new text shows now.
        labelLoc.StringReference = shopItem.GetNameLoc();
        labelLoc.RefreshString();

        bgImage.enabled = true;
        schniepelImage.enabled = true;
    }

    private void ShopItem_OnMouseExit(ShopItem shopItem)
    {        
        if (shopItem.IsEmpty) return;

        // Hides the tooltip on exit from any non-empty slot.
        label.text = "";
        bgImage.enabled = false;
        schniepelImage.enabled = false;
    }
}
