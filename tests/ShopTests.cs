// Tests of the shop, the bag and the upgrades in the Market level the host builds: the player walks the
// middle row for its drinks, coins and gem, and the tests type the host's commands (interact, bag, upgrades, click,
// hover, drag) and look at the screen and the game's state.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class ShopTests : EngineTest
    {
        /// <summary>
        /// Starts the host on the Market scene with no commands queued and its output discarded, so
        /// each test begins on a fresh level. Calling it again partway through a test restarts the
        /// level, which the restart tests use to check what the save brought back.
        /// </summary>
        static void Start() => Program.Run(new StringReader(""), new StringWriter(), Market.Scene);

        /// <summary>Host commands on the running game; returns what they printed.</summary>
        static string Do(params string[] commands)
        {
            var output = new StringWriter();
            // The commands are joined with newlines so the host reads them as one script, one
            // command per line, in the given order, and everything they print lands in the same
            // writer.
            Program.Commands(new StringReader(string.Join("\n", commands)), output);
            return output.ToString();
        }

        /// <summary>
        /// Builds a list of repeated commands; for example, Times(3, "left") gives three "left"
        /// entries, and Concat joins such lists into walks like ten steps right then three left.
        /// </summary>
        static string[] Times(int count, string command) => Enumerable.Repeat(command, count).ToArray();
        /// <summary>
        /// Takes a snapshot of what the screen shows as text lines such as "text Name: value" or
        /// "image Name: sprite". Call it again after each command, because the list does not follow
        /// later changes.
        /// </summary>
        static List<string> Look() => Host.Look.Lines().ToList();
        static GameObject Player => MapManager.instance.GetPlayer().gameObject;
        static PlayerStats Stats => Player.GetComponent<PlayerStats>();
        static UpgradeStorage Upgrades => Player.GetComponent<UpgradeStorage>();
        static DrinkSetupUi Slot(string name) => GameObject.Find(name).GetComponent<DrinkSetupUi>();
        /// <summary>
        /// Passing true includes inactive objects, so store items on a hidden screen are found too;
        /// Single throws if no item or more than one item has the name.
        /// </summary>
        static UpgradeItemUI StoreItem(int number) => Object.FindObjectsOfType<UpgradeItemUI>(true).Single(i => i.name == "StoreItem" + number);
        /// <summary>
        /// Reads the maximum health from the state the stats capture for saving, cast to
        /// PlayerStatsData.
        /// </summary>
        static int MaxHealth => ((PlayerStatsData)Stats.CapturePersistantState()).MaxHealth;

        /// <summary>Walks the whole middle row (20 money, 5 XP, the Ring in the bag) and back beside the trader.</summary>
        static void WalkTheRow() => Do(Times(10, "right").Concat(Times(3, "left")).ToArray());

        /// <summary>
        /// Collects the upgrade straight into the player's tool user, skipping the shop and its
        /// price, so a test can own upgrades without money.
        /// </summary>
        static void Give(string upgrade) => Wares.Upgrade(upgrade).Collect(Player.GetComponent<IToolUser>());

        // ---- the shop ----

        [Fact]
        public void TheTraderSellsItsItemsSortedByTypeForMoneyAndRefusesWithoutEnoughThenExitReturnsToPlay()
        {
            Start();
            WalkTheRow();
            // Interacting beside the trader opens the shop, and the state must be Shop before the
            // clicks below can reach the shop items.
            Do("interact");
            Assert.Equal(GameStates.Shop, StateManager.instance.CurrentState);
            ShopManager shop = ShopManager.instance;
            // The offered items must already be in ascending item-type order: comparing the list
            // with its sorted copy fails if any item is out of place.
            Assert.Equal(shop.itemsOffering.Select(i => i.ItemType).OrderBy(t => t), shop.itemsOffering.Select(i => i.ItemType));
            Assert.Contains("image ShopItem1Icon: FrostIcon", Look());
            Assert.Contains(Look(), l => l.StartsWith("text Story: Welcome"));

            Do("hover ShopItem4");
            Assert.Contains("text ItemName: Greed", Look());
            Assert.Contains("text ItemDescription: A coin for every enemy killed.", Look());
            Assert.Contains("text ShopToolTipLabel: Greed", Look());

            // Buying Greed takes 3 of the 20 coins from the walk, leaving 17.
            Do("click ShopItem4");
            Assert.Equal(17, Stats.GetMoney());
            Assert.True(Upgrades.HasUpgrade(Wares.Upgrade(Wares.Greed)));
            Assert.Contains("text ShopFeedback: Thank you!", Look());
            Do("click ShopItem4");                          // owned already: nothing is charged
            Assert.Equal(17, Stats.GetMoney());
            Assert.Contains("text ShopFeedback: You own that already.", Look());

            // These five buys spend 16 of the 17 coins, leaving 1. The frost drink bought here
            // lands in the second bag slot, because the first holds the Ring found on the walk.
            Do("click ShopItem1", "click ShopItem3", "click ShopItem5", "click ShopItem6", "click ShopItem7");
            Assert.Equal(1, Stats.GetMoney());
            Assert.Equal(Drinks.Frost, Slot("BagSlot2").Tool.UniqueID);
            Do("click ShopItem2");                          // the key costs 2
            Assert.Equal(1, Stats.GetMoney());
            Assert.False(Player.GetComponent<KeyStorage>().HasKey(KeyEnums.blueKey));
            Assert.Contains("text ShopFeedback: Not enough money.", Look());

            // Leaving the shop returns to gameplay and clears the feedback text; the step left
            // then checks that movement works again, ending on (6, 1, 1).
            Do("click ExitShop");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.DoesNotContain("text ShopFeedback: Not enough money.", Look());
            Do("left");
            Assert.Equal(new Vector3Int(6, 1, 1), MapManager.instance.GetCurrentPlayerPos());
            // This is checked last, so an exception the engine recorded during any of the steps
            // fails the test even when every state check passed.
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheLevelEndScreensShopOffersTheDefaultSetup()
        {
            Start();
            // Nine steps right, two up and one right reach the level exit, which brings up the
            // level end screen.
            Do(Times(9, "right").Concat(new[] { "up", "up", "right" }).ToArray());
            Assert.Equal(GameStates.GameOverScreen, StateManager.instance.CurrentState);
            // The end screen's shop button opens a shop with a different owner and stock: it has
            // no third item, and its second item is a brain cell.
            Do("click ShopExit");
            Assert.Equal(GameStates.Shop, StateManager.instance.CurrentState);
            List<string> shown = Look();
            Assert.Contains("image Owner: Wanderer", shown);
            Assert.Contains("image ShopItem2Icon: BrainCellIcon", shown);
            Assert.DoesNotContain(shown, l => l.StartsWith("image ShopItem3Icon"));
            // Buying the brain cell raises the upgrade space to 5.
            Do("click ShopItem2");
            Assert.Equal(5, Upgrades.SpaceAvailable);
            Do("click ExitShop");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Do("left", "right");                                  // back onto the exit: the level ends again
            Assert.Equal(GameStates.GameOverScreen, StateManager.instance.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- the bag ----

        [Fact]
        public void TheFifthDrinkUnlocksTheBagWhoseDrinksMoveByDragOrDropOntoTheMapAndTheSlotsSurviveARestart()
        {
            Start();
            // Before the fifth drink the bag is locked, so the bag command leaves the state at
            // Gameplay and no bag button label is shown.
            Do("bag");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.DoesNotContain("text BagButtonLabel: Bag", Look());
            // Five steps right pick up the fifth drink and unlock the bag. The Ring lands in the
            // first bag slot, but its icon is drawn only while the bag screen is open.
            Do(Times(5, "right"));
            Assert.Equal(Drinks.Ring, Slot("BagSlot1").Tool.UniqueID);
            Assert.Contains("text BagButtonLabel: Bag", Look());
            Assert.DoesNotContain("image BagSlot1: RingIcon", Look());

            Do("bag");
            Assert.Equal(GameStates.Inventory, StateManager.instance.CurrentState);
            Assert.Contains("image BagSlot1: RingIcon", Look());
            // Dragging onto an occupied drink slot swaps the two: the Ring moves up, and the Zap
            // it displaces takes the bag slot.
            Do("drag BagSlot1 DrinkSlot1");
            Assert.Equal(Drinks.Ring, Slot("DrinkSlot1").Tool.UniqueID);
            Assert.Equal(Drinks.Zap, Slot("BagSlot1").Tool.UniqueID);
            // A drag with no target drops the drink onto the map as a pickup within 1.5 units of
            // (5, 1, 1). It also empties the slot and draws the bottle at the pickup's rounded
            // position.
            Do("drag DrinkSlot2");
            Assert.True(Slot("DrinkSlot2").IsEmpty());
            CollectableTrigger dropped = Object.FindObjectsOfType<CollectableTrigger>().Single(c => c.name == "DroppedDrink(Clone)");
            Assert.Equal(Drinks.Blink, dropped.ItemToGet.UniqueID);
            Assert.True(Vector3.Distance(new Vector3(5, 1, 1), dropped.transform.position) < 1.5f);
            Assert.Contains("sprite Bottle: BlinkBottle at " + Vector3Int.RoundToInt(dropped.transform.position), Look());
            Do("click BagButton");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.DoesNotContain("image BagSlot1: ZapIcon", Look());

            // Walking on to the exit and clicking Next ends the level, then Start loads it again;
            // the slot contents set by the drags must come back.
            Do(Times(4, "right").Concat(new[] { "up", "up", "right", "click Next" }).ToArray());
            Start();
            Assert.Equal(Drinks.Ring, Slot("DrinkSlot1").Tool.UniqueID);
            Assert.Equal(Drinks.Zap, Slot("BagSlot1").Tool.UniqueID);
            Do("bag");
            Assert.Equal(GameStates.Inventory, StateManager.instance.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void DroppingTheSelectedDrinkClearsTheSelectionAndItsSlot()
        {
            Start();
            Do(Times(5, "right"));
            DrinkStorage drinks = Player.GetComponent<DrinkStorage>();
            // After the walk the first drink slot is the selected one, so dropping it also tests
            // that the selection is cleared.
            Assert.Same(Slot("DrinkSlot1"), drinks.GetSelectedDrink());
            // The bag is opened, the selected drink dragged out onto the map, and the bag closed
            // again before the checks.
            Do("bag", "drag DrinkSlot1", "bag");
            Assert.Null(drinks.GetSelectedDrink());
            Assert.DoesNotContain(Slot("DrinkSlot1"), drinks.OwnedDrinks);
            Assert.DoesNotContain("image DrinkSlot1Lit: SlotHighlight", Look());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADrinkDraggedIntoAnEmptyBagSlotIsStillOwned()
        {
            Start();
            Do(Times(5, "right").Concat(new[] { "bag", "drag DrinkSlot1 BagSlot2" }).ToArray());
            Assert.Equal(Drinks.Zap, Slot("BagSlot2").Tool.UniqueID);
            // CanCollect returning false shows that the player still counts the Zap as owned after
            // it moved into the bag.
            Assert.False(Drinks.Get(Drinks.Zap).CanCollect(Player.GetComponent<IToolUser>()));
        }

        [Fact]
        public void ABagSlotsPartlyUsedDrinkKeepsItsAmountOverARestart()
        {
            Start();
            // Firing the first drink upward once uses part of it. The drag then swaps it into the
            // first bag slot, so the bag holds a drink below its maximum amount.
            Do(Times(5, "right").Concat(new[] { "slot 1", "aim up", "confirm", "bag", "drag BagSlot1 DrinkSlot1", "bag" }).ToArray());
            int left = Slot("BagSlot1").CurrAmmount;
            Assert.True(left < Slot("BagSlot1").Tool.MaxAmmount);
            Object.FindObjectOfType<SavingSystem>().Save();     // as the level end does
            // Restarting must restore the bag slot's amount as it was saved, not refill it to the
            // maximum.
            Start();
            Assert.Equal(left, Slot("BagSlot1").CurrAmmount);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- equipping upgrades ----

        [Fact]
        public void EquippedUpgradesTakeSpaceApplyTheirEffectsShowOnTheHudAndABrainCellAddsSpace()
        {
            Start();
            WalkTheRow();
            // The walk supplies the money and XP, and the four upgrades are given directly,
            // filling the first four upgrade slots in this order.
            foreach (string upgrade in new[] { Wares.Tough, Wares.StarShot, Wares.Mending, Wares.Gift }) Give(upgrade);
            Do("upgrades", "click UpgradeSlot1", "click UpgradeSlot2");
            Assert.Equal(6, MaxHealth);                     // static: at once
            // Tough and Star shot together use 4 of the space.
            Assert.Equal(4, Upgrades.SpaceUsed());
            Do("click UpgradeSlot3");                       // Mending needs one cell more
            Assert.DoesNotContain(Wares.Upgrade(Wares.Mending), Upgrades.ActiveUpgrades);
            Assert.Contains("text UpgradeFeedback: Not enough brain cells.", Look());

            // The shop is reached by closing the upgrade screen and interacting. Item 8 there is a
            // brain cell, raising the space to 5 so that Mending, needing one cell, now fits.
            Do("upgrades", "interact", "click ShopItem8", "click ExitShop", "upgrades", "click UpgradeSlot3");
            Assert.Equal(5, Upgrades.SpaceAvailable);
            Assert.Contains(Wares.Upgrade(Wares.Mending), Upgrades.ActiveUpgrades);
            List<string> shown = Look();
            Assert.Contains("text UpgradeFeedback: Equipped.", shown);
            Assert.Contains("image UpgradeHud1Icon: ToughIcon", shown);
            Assert.Contains("image UpgradeHud3Timer: TimerBar", shown);
            // One full brain cell is drawn per used unit: Tough and Star shot take 4 and Mending
            // 1, so all 5 show full.
            Assert.Equal(5, shown.Count(l => l.StartsWith("image BrainCell") && l.EndsWith("CellFull")));

            // the two walkers die to the Ring from the tile between them: the timer upgrades fire on the kills
            Do("upgrades", "bag", "drag BagSlot1 DrinkSlot1", "bag", "slot 1", "right", "aim up", "confirm");
            Assert.Equal(6, Stats.GetHealth());              // Mending: a heart a kill, up to Tough's six
            Assert.Contains("bullet at (9, 1, 1)", Look());            // Star shot, after the second kill

            Do("upgrades", "click UpgradeSlot1", "click UpgradeSlot3");    // off again: Tough's six hearts go, Mending's timer hides
            Assert.Equal(4, MaxHealth);
            Assert.DoesNotContain(Look(), l => l.StartsWith("image UpgradeHud3Timer"));

            Do("click UpgradeSlot4");                       // Gift: a frost drink at once
            // The frost drink may land in any drink slot, so every slot is searched, and slots
            // without a tool are skipped.
            Assert.Contains(Player.GetComponent<DrinkStorage>().GetDrinkSlots(), s => s.Tool && s.Tool.UniqueID == Drinks.Frost);
            Do("upgrades", "right", "right", "interact");   // the workbench opens the upgrade screen too
            Assert.Equal(GameStates.Upgradestore, StateManager.instance.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void GreedPaysACoinForEveryKillFromItsEquipOnOnlyAndThePlayerShowsTheUpgrade()
        {
            Start();
            Give(Wares.Greed);
            UpgradeObserver observer = Player.GetComponent<UpgradeObserver>();
            var animStates = new List<string>();
            PlayerAnimation animation = Player.GetComponent<PlayerAnimation>();
            // Records the type name of the player's animation state each time an upgrade is
            // applied, read through the host's Get helper.
            Player.GetComponent<PlayerManager>().OnApplyUpgrade += () => animStates.Add(animation.Get("currentState").GetType().Name);
            GameEventManager.instance.KilledEnemy(Player);  // before it is equipped: not counted for it
            Do("upgrades", "click UpgradeSlot1", "upgrades", "right");
            Assert.Equal(0, Stats.GetMoney());
            GameEventManager.instance.KilledEnemy(Player);
            // A fall pays Greed like a kill. The two events after equipping give 2 coins, while
            // the observer counts all three kills, including the one before equipping.
            GameEventManager.instance.EnemyFalls(Player);
            Do("right");
            Assert.Equal(2, Stats.GetMoney());
            Assert.Equal(3, observer.EnemiesKilled);
            // Each of the two paid events ran the apply animation once, giving exactly two
            // entries.
            Assert.Equal(new[] { nameof(ApplyUpgradeState), nameof(ApplyUpgradeState) }, animStates);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- the upgrade store ----

        [Fact]
        public void TheStoreSellsForXPOnTheSecondClickUnlocksNeighboursRefundsOnResetAndKeepsWhatWasBought()
        {
            Start();
            Do("right");                                    // a drink shows the category
            // The gem pickup is collected in place, bringing the XP to 5.
            GameObject.Find("GemPickup").GetComponent<CollectableTrigger>().Collect(Player.GetComponent<IToolUser>());
            Give(Wares.Greed);
            Do("upgrades");
            UnityEngine.UI.ScrollRect scroll = GameObject.Find("StoreView").GetComponent<UnityEngine.UI.ScrollRect>();
            float scrolled = scroll.verticalNormalizedPosition;
            // The first click only selects item 2 and shows its neighbours' prices. The XP stays 5
            // until the second click buys the item for 3, leaving 2.
            Do("click StoreItem2");
            Assert.Equal(5, Stats.GetXP());
            Assert.Contains("text StoreItem4Price: 3", Look());
            Do("click StoreItem2");
            Assert.Equal(2, Stats.GetXP());
            Assert.Equal(UpgradeItemUI.ItemState.owning, StoreItem(2).GetItemState());
            Assert.Equal(UpgradeItemUI.ItemState.unlocked, StoreItem(4).GetItemState());
            // Item 4 costs 3 and only 2 XP are left, so neither click buys it and it stays
            // unlocked.
            Do("click StoreItem4", "click StoreItem4");      // too little XP
            Assert.Equal(2, Stats.GetXP());
            Assert.Equal(UpgradeItemUI.ItemState.unlocked, StoreItem(4).GetItemState());
            Assert.True(scroll.verticalNormalizedPosition < scrolled);   // the selected item scrolls into view

            Do("click ResetStore");                         // only what was bought is paid back
            // The 3 XP spent on item 2 come back, so 2 + 3 = 5. Item 4, which buying item 2 had
            // unlocked, is locked again.
            Assert.Equal(5, Stats.GetXP());
            Assert.Equal(UpgradeItemUI.ItemState.owning, StoreItem(1).GetItemState());
            Assert.Equal(UpgradeItemUI.ItemState.unlocked, StoreItem(2).GetItemState());
            Assert.Equal(UpgradeItemUI.ItemState.locked, StoreItem(4).GetItemState());

            // Buying item 3 for 3 XP leaves 2. After the save and restart item 3 is still owned,
            // the XP is still 2, and item 2 is only unlocked.
            Do("click StoreItem3", "click StoreItem3");
            Object.FindObjectOfType<SavingSystem>().Save();  // as the level end does
            Start();
            Assert.Equal(UpgradeItemUI.ItemState.owning, StoreItem(3).GetItemState());
            Assert.Equal(UpgradeItemUI.ItemState.unlocked, StoreItem(2).GetItemState());
            Assert.Equal(2, Stats.GetXP());
            Assert.Empty(Engine.Exceptions);
        }

        // ---- the upgrade button and key, the pause buttons ----

        [Fact]
        public void TheUpgradeButtonShowsOnceAnUpgradeIsAvailableAndItAndTheKeyToggleTheUpgradeScreenAndThePauseButtonsThePause()
        {
            Start();
            // With no upgrade owned, the upgrades command leaves gameplay unchanged and no button
            // label is shown.
            Do("upgrades");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.DoesNotContain("text UpgradeButtonLabel: Upgrades", Look());
            // Owning a single upgrade is enough for the button to appear.
            Give(Wares.Tough);
            Assert.Contains("text UpgradeButtonLabel: Upgrades", Look());

            Do("upgrades");
            Assert.Equal(GameStates.Upgradestore, StateManager.instance.CurrentState);
            Assert.Contains("image UpgradeSlot1Icon: ToughIcon", Look());
            Do("upgrades");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.DoesNotContain("image UpgradeSlot1Icon: ToughIcon", Look());
            Do("click UpgradeButton");
            Assert.Equal(GameStates.Upgradestore, StateManager.instance.CurrentState);
            // A second click toggles the upgrade screen closed before the pause button is tried.
            Do("click UpgradeButton");

            Do("click PauseIngame");
            Assert.Equal(GameStates.Pause, StateManager.instance.CurrentState);
            Do("click Resume");
            Assert.Equal(GameStates.Gameplay, StateManager.instance.CurrentState);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
