// Host: the shop and the upgrade store of every level scene. The shop canvas (ShopManager): nine item slots in rows of
// three (ShopItem, each its own button, linked by ShopKeyboardNavigation), the selected item's name, type and
// description, its tooltip (ShopItemToolTip), the purchase feedback (ShopFeedback) and the exit back to play; it opens
// with the default setup from the level end screen, or with a trader's. The upgrade store (UpgradeStore), shown with the
// upgrade screen: a tree of four upgrades bought with XP, in a category that shows once a drink of its type is
// collected (UpgradeCategoryManager, UpgradeStoreCategoryGrp), in a scroll view, with its reset and navigation
// (UpgradeNavigationSetup); the bought ones are saved.
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class ShopHud
    {
        /// <summary>
        /// Each call makes a new reference to the entry with this key in the Shop string table.
        /// </summary>
        static LocalizedString Text(string key) => new LocalizedString("Shop", key);

        /// <summary>
        /// Builds the shop canvas and its nine slots, then puts the ShopManager on an object of its
        /// own and wires it to the labels, buttons, slots and canvas group made here. The
        /// navigation, feedback and tooltip parts go onto objects under the canvas. The manager is
        /// returned for the caller to hold.
        /// </summary>
        public static ShopManager Shop()
        {
            GameObject canvas = MakeCanvas("Shop").gameObject;
            TextMeshProUGUI itemName = MakeText("ItemName", canvas.transform);
            TextMeshProUGUI itemDescription = MakeText("ItemDescription", canvas.transform);
            TextMeshProUGUI storyLabel = MakeText("Story", canvas.transform);
            RectTransform tools = (RectTransform)MakeUi("Tools", canvas.transform).transform;
            // The buttons array is filled in the same order as the slots, so selectable i in the
            // keyboard navigation is always slot i.
            var slots = new ShopItem[9];
            var buttons = new Selectable[slots.Length];
            for (int i = 0; i < slots.Length; i++)
            {
                // Slots are named ShopItem1 to ShopItem9 and laid out in rows of three, 100 apart.
                // For example, i = 4 gives x = 4 % 3 * 100 = 100 and y = -(4 / 3) * 100 = -100,
                // the middle of the second row; i = 8 gives (200, -200).
                slots[i] = Slot("ShopItem" + (i + 1), tools, new Vector3(i % 3 * 100, -(i / 3) * 100, 0));
                // Slot sets its button before returning, so the array never holds null.
                buttons[i] = slots[i].button;
            }
            ShopManager shop = Make("ShopManager").AddComponent<ShopManager>();
            shop.toolParent = tools;
            shop.itemName = itemName;
            shop.itemType = MakeText("ItemType", canvas.transform);
            shop.itemDescription = itemDescription;
            shop.buyButton = MakeButton("Buy", canvas.transform);
            shop.exitButton = MakeButton("ExitShop", canvas.transform);
            // Leaving the shop goes through a StateChangeButton on the exit button, set up with
            // that button and the Gameplay state.
            shop.exitButton.gameObject.AddComponent<StateChangeButton>().Set("button", shop.exitButton).Set("stateToSet", GameStates.Gameplay);
            // The localize events sit on the same objects as the name and description labels. The
            // story text gets a TypeWriter that writes into the story label.
            shop.Set("itemNameLoc", itemName.gameObject.AddComponent<LocalizeStringEvent>())
                .Set("itemDescriptionLoc", itemDescription.gameObject.AddComponent<LocalizeStringEvent>())
                .Set("itemSlots", slots)
                .Set("shopCanvas", canvas.AddComponent<CanvasGroup>())
                .Set("storyText", storyLabel.gameObject.AddComponent<TypeWriter>().Set("textMesh", storyLabel))
                .Set("ownerImage", MakeUi("Owner", canvas.transform).AddComponent<Image>())
                .Set("defaultShop", Wares.DefaultShop);
            // The navigation lives on the slot container itself and is given that container as its
            // group.
            tools.gameObject.AddComponent<ShopKeyboardNavigation>()
                .Set("selectables", buttons).Set("exitButton", shop.exitButton).Set("shopItemsGRP", tools);

            TextMeshProUGUI feedback = MakeText("ShopFeedback", canvas.transform);
            // The three feedback texts are the Bought, NoMoney and AlreadyOwned entries of the
            // Shop table.
            feedback.gameObject.AddComponent<ShopFeedback>().Set("label", feedback)
                .Set("successText", Text("Bought")).Set("noMoneyText", Text("NoMoney")).Set("alreadyOwningText", Text("AlreadyOwned"));

            GameObject tip = MakeUi("ShopToolTip", canvas.transform);
            TextMeshProUGUI tipLabel = MakeText("ShopToolTipLabel", tip.transform);
            // Both tooltip images come from the Image helper, so each sprite takes its object's
            // name.
            tip.AddComponent<ShopItemToolTip>()
                .Set("label", tipLabel)
                .Set("labelLoc", tipLabel.gameObject.AddComponent<LocalizeStringEvent>())
                .Set("bgImage", Image("ShopToolTipBg", tip.transform))
                .Set("schniepelImage", Image("ShopToolTipTip", tip.transform));
            return shop;
        }

        static ShopItem Slot(string name, Transform parent, Vector3 position)
        {
            GameObject go = MakeUi(name, parent);
            // The position is local to the parent (the tools container), so the grid moves with
            // it.
            go.transform.localPosition = position;
            ShopItem item = go.AddComponent<ShopItem>();
            item.toolImage = MakeUi(name + "Icon", go.transform).AddComponent<Image>();
            item.typeIndicator = MakeUi(name + "Type", go.transform).AddComponent<Image>();
            item.priceLabel = MakeText(name + "Price", go.transform);
            item.selector = Image(name + "Selector", go.transform);
            // Every slot gets all three type sprites.
            item.toolSprite = Sprite.Create("ToolType");
            item.upgradeSprite = Sprite.Create("UpgradeType");
            item.enhancementSprite = Sprite.Create("EnhancementType");
            // With the icon as target graphic, the button's transitions show on the item's icon.
            item.button = go.AddComponent<Button>();
            item.button.targetGraphic = item.toolImage;
            return item;
        }

        /// <summary>
        /// Makes a UI image whose sprite is named after the object, so the name passed in also
        /// picks the sprite.
        /// </summary>
        static Image Image(string name, Transform parent)
        {
            Image image = MakeUi(name, parent).AddComponent<Image>();
            image.sprite = Sprite.Create(name);
            return image;
        }

        /// <summary>The store: Tough owned from the start leads to Mending and Greed, Mending to Star shot.</summary>
        public static UpgradeStore Store()
        {
            Canvas canvas = MakeCanvas("UpgradeStore");
            GameObject view = MakeUi("StoreView", canvas.transform);
            RectTransform content = (RectTransform)MakeUi("StoreContent", view.transform).transform;
            // The content is 400 high for the four rows that Item places 100 apart. The scroll
            // view only scrolls vertically.
            content.sizeDelta = new Vector2(100, 400);
            ScrollRect scroll = view.AddComponent<ScrollRect>();
            scroll.content = content;
            scroll.horizontal = false;
            GameObject category = MakeUi("StoreCategory", content);
            // The one category is of the Shoot type.
            category.AddComponent<UpgradeStoreCategoryGrp>().upgradeType = UpgradeType.Shoot;
            // Only the first item is unlocked from the beginning; the others use the parameter's
            // default of false.
            UpgradeItemUI tough = Item(1, category.transform, Wares.Tough, true);
            UpgradeItemUI mending = Item(2, category.transform, Wares.Mending);
            UpgradeItemUI greed = Item(3, category.transform, Wares.Greed);
            UpgradeItemUI star = Item(4, category.transform, Wares.StarShot);
            // The neighbours form the tree: Tough leads to Mending and Greed, and Mending leads to
            // Star shot. The leaves get empty arrays rather than no value.
            tough.Set("neighbours", new[] { mending, greed });
            mending.Set("neighbours", new[] { star });
            greed.Set("neighbours", new UpgradeItemUI[0]);
            star.Set("neighbours", new UpgradeItemUI[0]);

            // The same reset button is handed both to the navigation setup and to the store.
            Button reset = MakeButton("ResetStore", canvas.transform, "Reset");
            GameObject categories = Make("StoreCategories", canvas.transform);
            UpgradeCategoryManager manager = categories.AddComponent<UpgradeCategoryManager>()
                .Set("categories", new[] { category.GetComponent<UpgradeStoreCategoryGrp>() });
            // Navigation starts from Tough's button, the root of the tree.
            categories.AddComponent<UpgradeNavigationSetup>()
                .Set("resetButton", reset).Set("startPoints", new Selectable[] { tough.button }).Set("upgradeCategoryManager", manager);
            // The save id sits on the same object as the UpgradeStore.
            canvas.gameObject.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "upgradeStore");
            return canvas.gameObject.AddComponent<UpgradeStore>()
                .Set("shopDescriptionLabel", MakeText("StoreDescription", canvas.transform))
                .Set("shopItems", new[] { tough, mending, greed, star })
                .Set("shopCanvas", canvas)
                .Set("resetUpgrades", reset);
        }

        /// <summary>An item of the store tree, a row further down the scroll view than the one before.</summary>
        static UpgradeItemUI Item(int number, Transform parent, string upgrade, bool unlockedFromBeginning = false)
        {
            string name = "StoreItem" + number;
            GameObject go = MakeUi(name, parent);
            // Each row sits 100 lower than the one before: number 1 is at y = 100, 2 at 0, 3 at
            // -100 and 4 at -200.
            go.transform.localPosition = new Vector3(0, 200 - number * 100, 0);
            UpgradeItemUI item = go.AddComponent<UpgradeItemUI>().Set("unlockedFromBeginning", unlockedFromBeginning);
            item.upgradeData = Wares.Upgrade(upgrade);
            item.toolImage = MakeUi(name + "Icon", go.transform).AddComponent<Image>();
            item.priceLabel = MakeText(name + "Price", go.transform);
            item.selector = Image(name + "Selector", go.transform);
            item.button = go.AddComponent<Button>();
            // As in the shop slots, the button's transitions show on the item's icon.
            item.button.targetGraphic = item.toolImage;
            return item;
        }
    }
}
