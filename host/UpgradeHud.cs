// Host: the player's bag and upgrade parts, as the player prefab holds them beside its drink slots. The bag: a canvas
// group over the bag slots (BagManager: shown while the bag is open; it saves its slots) and the bag button (ToggleBag).
// The upgrade screen, shown in the upgrade state (UpgradeVisibilityManager): six slots (UpgradeUiToggle) that take the
// upgrades as they come, the hovered one's icon, name, space and description, and the feedback of an equip
// (UpgradeUi, TimedText); UpgradeStepSkipper beside it; its button. The HUD: the equipped upgrades with the kills left
// until a timer one fires (UpgradeHudDisplay, UpgradeHudElement) and the brain cells, filled, free or locked
// (UpgradeHudSlotVisibilityManager, OnOffImage).
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class UpgradeHud
    {
        /// <summary>The bag over the bag slots; returns the bag button.</summary>
        public static GameObject Bag(Transform ui, Transform bagSlots)
        {
            bagSlots.gameObject.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "bag");
            bagSlots.gameObject.AddComponent<BagManager>()
                .Set("bagCanvasGRP", bagSlots.gameObject.AddComponent<CanvasGroup>())
                .Set("bagSlots", bagSlots.GetComponentsInChildren<DrinkSetupUi>(true))
                .Set("spriteDataBase", Drinks.SpriteDataBase)
                .Set("toolDataBase", Drinks.DataBase);
            Button button = MakeButton("BagButton", ui, "Bag");
            button.onClick.AddPersistentListener(button.gameObject.AddComponent<ToggleBag>(), nameof(ToggleBag.ToggleBagState));
            return button.gameObject;
        }

        /// <summary>The upgrade screen with its button, and the upgrade HUD; returns the button.</summary>
        public static GameObject Build(Transform ui, UpgradeStorage storage, UpgradeObserver observer)
        {
            Canvas canvas = MakeCanvas("UpgradeScreen");
            canvas.transform.SetParent(ui, false);
            canvas.gameObject.AddComponent<UpgradeVisibilityManager>().Set("upgradeCanvas", canvas);
            canvas.gameObject.AddComponent<UpgradeStepSkipper>().Set("upgradeStorage", storage);
            var toggles = new UpgradeUiToggle[6];
            for (int i = 0; i < toggles.Length; i++)
            {
                GameObject toggle = MakeUi("UpgradeSlot" + (i + 1), canvas.transform);
                toggles[i] = toggle.AddComponent<UpgradeUiToggle>()
                    .Set("image", MakeUi(toggle.name + "Icon", toggle.transform).AddComponent<Image>())
                    .Set("hoverImage", Image(toggle.name + "Hover", toggle.transform, "SlotHover"))
                    .Set("selectedImage", Image(toggle.name + "Equipped", toggle.transform, "SlotEquipped"));
            }
            TextMeshProUGUI name = MakeText("UpgradeName", canvas.transform);
            TextMeshProUGUI description = MakeText("UpgradeDescription", canvas.transform);
            TextMeshProUGUI feedback = MakeText("UpgradeFeedback", canvas.transform);
            UpgradeUi upgradeUi = canvas.gameObject.AddComponent<UpgradeUi>()
                .Set("parent", canvas.transform)
                .Set("upgradeToggles", toggles)
                .Set("nameLabel", name)
                .Set("nameLabelLoc", name.gameObject.AddComponent<LocalizeStringEvent>())
                .Set("descriptionStats", MakeText("UpgradeSpace", canvas.transform))
                .Set("descriptionLoc", description.gameObject.AddComponent<LocalizeStringEvent>())
                .Set("descriptionIcon", MakeUi("UpgradeIcon", canvas.transform).AddComponent<Image>())
                .Set("upgradeStorage", storage)
                .Set("feedBackLabel", feedback.gameObject.AddComponent<TimedText>().Set("label", feedback))
                .Set("notEnoughSpaceFeedback", new LocalizedString("Shop", "NoSpace"))
                .Set("equipedFeedback", new LocalizedString("Shop", "Equipped"))
                .Set("unEquipedFeedback", new LocalizedString("Shop", "Unequipped"));
            storage.Set("upgradeUi", upgradeUi).Set("upgradeLib", Wares.Lib);

            GameObject hud = MakeUi("UpgradeHud", ui);
            var elements = new UpgradeHudElement[5];
            for (int i = 0; i < elements.Length; i++)
            {
                GameObject element = MakeUi("UpgradeHud" + (i + 1), hud.transform);
                elements[i] = element.AddComponent<UpgradeHudElement>()
                    .Set("icon", MakeUi(element.name + "Icon", element.transform).AddComponent<Image>())
                    .Set("timerBar", Image(element.name + "Timer", element.transform, "TimerBar"))
                    .Set("textMeshProUGUI", MakeText(element.name + "Kills", element.transform));
            }
            hud.AddComponent<UpgradeHudDisplay>()
                .Set("hudElements", elements).Set("hudElementsParent", hud.transform).Set("observer", observer);

            GameObject cells = MakeUi("BrainCells", ui);
            var onOff = new OnOffImage[11];
            for (int i = 0; i < onOff.Length; i++)
            {
                GameObject cell = MakeUi("BrainCell" + (i + 1), cells.transform);
                onOff[i] = cell.AddComponent<OnOffImage>()
                    .Set("onImage", Image(cell.name + "On", cell.transform, "CellFull"))
                    .Set("offImage", Image(cell.name + "Off", cell.transform, "CellFrame"));
            }
            cells.AddComponent<UpgradeHudSlotVisibilityManager>()
                .Set("upgradeStorage", storage).Set("slotsParent", cells.transform).Set("onOffImages", onOff);

            Button button = MakeButton("UpgradeButton", ui, "Upgrades");
            button.gameObject.AddComponent<StateChangeButton>().Set("button", button).Set("stateToSet", GameStates.Upgradestore);
            return button.gameObject;
        }

        static Image Image(string name, Transform parent, string sprite)
        {
            Image image = MakeUi(name, parent).AddComponent<Image>();
            image.sprite = Sprite.Create(sprite);
            return image;
        }
    }
}
