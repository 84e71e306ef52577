/*
 * Tooltip that shows an item's localized name, shop description and UI sprite while the pointer is
 * over a DrinkSetupUi, listening to that class's static enter and exit events. It starts hidden
 * and unsubscribes on destroy, so the static events keep no reference to it.
 */
using UnityEngine.Localization.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
public class ItemHoverPopup : MonoBehaviour
{
    [SerializeField] LocalizeStringEvent nameLocaEvent;
    [SerializeField] LocalizeStringEvent descriptionLocaEvent;
    [SerializeField] Image itemImage;
    [SerializeField] GameObject visibleGRP;
    [SerializeField] InputActionReference toggleInfo;



    private void Start()
    {
        DrinkSetupUi.OnMouseEnter += Show;
        DrinkSetupUi.OnMouseExit += Hide;
        visibleGRP.SetActive(false);
    }

    private void OnDestroy()
    {
        DrinkSetupUi.OnMouseEnter -= Show;
        DrinkSetupUi.OnMouseExit -= Hide;
    }

    void Show(DrinkSetupUi drinkSetupUi)
    {
        // Nothing is shown for an entry without a tool.
        if (drinkSetupUi != null && drinkSetupUi.Tool != null)
        {
            visibleGRP.SetActive(true);

            descriptionLocaEvent.StringReference = drinkSetupUi.Tool.GetShopDescriptionStrin();
            // RefreshString is called after each reference change so the text updates at once.
            descriptionLocaEvent.RefreshString();
            nameLocaEvent.StringReference = drinkSetupUi.Tool.GetItemNameLoca();
            nameLocaEvent.RefreshString();
            itemImage.sprite = drinkSetupUi.Tool.SpriteAsset.UiSprite;
        }
    }

    void Hide(DrinkSetupUi drinkSetupUi)
    {
        if (visibleGRP.gameObject.activeInHierarchy)
        {
            visibleGRP.SetActive(false);
        }
    }
}
