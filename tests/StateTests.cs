// Tests of the game states: StateManager's transition table, the one-key toggles that
// ChangeStateViaButton maps from the Pause and ToggleBag actions, and the UI that follows each accepted
// change (HideDuringState, ToggleCanvasOnStateChange, UiFocusController).
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class StateTests : EngineTest, IDisposable
    {
        StateManager states;
        Canvas hud, pauseMenu, bag;
        EventSystem eventSystem;
        GameObject resumeButton, bagSlot;
        /// <summary>
        /// Every state reported through OnStateChanged, in order, which the tests compare with the
        /// expected flow.
        /// </summary>
        readonly List<GameStates> changes = new List<GameStates>();
        /// <summary>
        /// Warnings logged during a test; each refused transition is expected to add exactly one.
        /// </summary>
        readonly List<string> warnings = new List<string>();

        void OnLog(string text, string stack, LogType type)
        {
            if (type == LogType.Warning) warnings.Add(text);
        }

        /// <summary>
        /// The state part of a level scene: event hub, state machine, HUD hidden in Pause, pause menu and bag
        /// shown only in their states, focus per state, and the input component for Pause and ToggleBag. The
        /// player's storages sit on an inactive holder with the bag unlocked as a save would restore it.
        /// </summary>
        void BuildScene(bool bagAvailable = true)
        {
            Engine.Build(() =>
            {
                SceneKit.Make("GameEventManager").AddComponent<GameEventManager>();
                states = SceneKit.Make("StateManager").AddComponent<StateManager>();
                eventSystem = SceneKit.MakeEventSystem();

                hud = SceneKit.MakeCanvas("Hud");
                hud.gameObject.AddComponent<HideDuringState>().Set("canvas", hud).Set("hideState", GameStates.Pause);
                pauseMenu = SceneKit.MakeCanvas("PauseMenu");
                ToggleCanvasOnStateChange pauseToggle = pauseMenu.gameObject.AddComponent<ToggleCanvasOnStateChange>();
                pauseToggle.canvas = pauseMenu;
                pauseToggle.activeOnState = GameStates.Pause;
                bag = SceneKit.MakeCanvas("Bag");
                ToggleCanvasOnStateChange bagToggle = bag.gameObject.AddComponent<ToggleCanvasOnStateChange>();
                bagToggle.canvas = bag;
                bagToggle.activeOnState = GameStates.Inventory;

                resumeButton = SceneKit.MakeButton("Resume", pauseMenu.transform).gameObject;
                bagSlot = SceneKit.MakeButton("BagSlot", bag.transform).gameObject;
                SceneKit.Make("UiFocus").AddComponent<UiFocusController>()
                    .Set("eventSystem", eventSystem)
                    .Set("focusTwins", new[]
                    {
                        new FocusTwins { gameState = GameStates.Pause, focusObject = resumeButton, getInputEvents = true },
                        new FocusTwins { gameState = GameStates.Inventory, focusObject = bagSlot, getInputEvents = true },
                        new FocusTwins { gameState = GameStates.Gameplay, focusObject = null, getInputEvents = false },
                    });

                GameObject storages = SceneKit.Make("PlayerStorages");
                storages.SetActive(false);
                DrinkStorage drinks = storages.AddComponent<DrinkStorage>().Set("bagAvailable", bagAvailable);
                UpgradeStorage upgrades = storages.AddComponent<UpgradeStorage>();
                // The input component gets the drink storage, whose bagAvailable flag decides
                // whether the bag key may open the bag; the bag and upgrade buttons are bare
                // objects here.
                SceneKit.Make("StateInput").AddComponent<ChangeStateViaButton>()
                    .Set("actionAsset", InputSystem.actions)
                    .Set("toogglePauseAction", InputActionReference.Create(InputSystem.actions.FindAction("Pause")))
                    .Set("drinkStorage", drinks)
                    .Set("bagButton", SceneKit.Make("BagButton"))
                    .Set("upgradeStorage", upgrades)
                    .Set("upgradeButton", SceneKit.Make("UpgradeButton"));
            });
            // Subscribed before the first frame; the empty list in the locked-bag test shows that
            // this frame requests no change by itself.
            GameEventManager.instance.OnStateChanged += s => changes.Add(s);
            // Logs are listened to only from here on, so anything logged while the scene was built
            // is not counted.
            Application.logMessageReceived += OnLog;
            Engine.Frame();
        }

        /// <summary>
        /// Unhooks the handler from the static log event before the base test is disposed, since
        /// later tests' warnings would otherwise still reach this test's list.
        /// </summary>
        void IDisposable.Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Dispose();
        }

        /// <summary>
        /// One frame after the press lets the input component see the action and request the
        /// change.
        /// </summary>
        static void Press(string action)
        {
            InputSystem.Press(action);
            Engine.Frame();
        }

        // ---- the one-key toggles ----

        [Fact]
        public void PauseAndInventoryOpenAndCloseWithOneKeyEach()
        {
            BuildScene();

            // Pause hides the HUD, shows the pause menu and gives the Resume button focus for
            // keyboard navigation.
            Press("Pause");
            Assert.Equal(GameStates.Pause, states.CurrentState);
            Assert.False(hud.enabled);
            Assert.True(pauseMenu.enabled);
            Assert.False(bag.enabled);
            Assert.Same(resumeButton, eventSystem.currentSelectedGameObject);

            Press("Pause");
            Assert.Equal(GameStates.Gameplay, states.CurrentState);
            Assert.True(hud.enabled);
            Assert.False(pauseMenu.enabled);
            // Back in Gameplay nothing is focused and navigation events are off, as the Gameplay
            // focus entry sets.
            Assert.Null(eventSystem.currentSelectedGameObject);
            Assert.False(eventSystem.sendNavigationEvents);

            // Unlike Pause, the bag state leaves the HUD visible.
            Press("ToggleBag");
            Assert.Equal(GameStates.Inventory, states.CurrentState);
            Assert.True(bag.enabled);
            Assert.True(hud.enabled);
            Assert.Same(bagSlot, eventSystem.currentSelectedGameObject);
            Assert.True(eventSystem.sendNavigationEvents);

            Press("ToggleBag");
            Assert.Equal(GameStates.Gameplay, states.CurrentState);
            Assert.False(bag.enabled);

            // Each key press produced exactly one state change, in the order of the presses.
            Assert.Equal(new[] { GameStates.Pause, GameStates.Gameplay, GameStates.Inventory, GameStates.Gameplay }, changes);
            Assert.Empty(warnings);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheBagKeyDoesNothingWhileTheBagIsLocked()
        {
            BuildScene(bagAvailable: false);
            Press("ToggleBag");
            Assert.Equal(GameStates.Gameplay, states.CurrentState);
            Assert.Empty(changes);
        }

        [Fact]
        public void AfterItsObjectIsSwitchedOffAndOnAgainThePauseKeyTogglesOnce()
        {
            BuildScene();
            GameObject stateInput = GameObject.Find("StateInput");
            // One press giving exactly one recorded change shows the Pause action is handled once
            // after the object is re-enabled.
            stateInput.SetActive(false);
            stateInput.SetActive(true);
            Press("Pause");
            Assert.Equal(new[] { GameStates.Pause }, changes);
        }

        // ---- the transition table: every flow a caller requests is accepted and returns to Gameplay ----

        [Theory]
        [InlineData(GameStates.Gameplay)]                                                    // GameManager.Start at level start
        [InlineData(GameStates.Freeze, GameStates.Gameplay)]                                 // combat intro, death and fall sequences
        [InlineData(GameStates.Cutscene, GameStates.Gameplay)]                               // CutsceneBase, TriggerVorsteller, StartTimelineTrigger
        [InlineData(GameStates.Upgradestore, GameStates.Gameplay)]                           // pending upgrades, InteractableEnterUpgrade
        [InlineData(GameStates.Shop, GameStates.Gameplay)]                                   // InteractableEnterShop
        [InlineData(GameStates.Inventory, GameStates.Gameplay)]                              // InteractableEnterBag, bag key
        [InlineData(GameStates.GameOverScreen, GameStates.Shop, GameStates.Gameplay)]        // LevelEndScreen, then its shop
        [InlineData(GameStates.Pause, GameStates.SettingsSubMenu, GameStates.Pause, GameStates.Gameplay)]
        public void EachRequestedFlowIsAcceptedAndReturnsToGameplay(params GameStates[] flow)
        {
            BuildScene();
            // Each step must be accepted at once, and the full list of changes must equal the
            // flow, in order.
            foreach (GameStates state in flow)
            {
                states.ChangeState(state);
                Assert.Equal(state, states.CurrentState);
            }
            Assert.Equal(flow, changes);
            Assert.Empty(warnings);
        }

        [Theory]
        [InlineData(GameStates.GameOverScreen, GameStates.Gameplay)]   // the level end goes on only to the shop
        [InlineData(GameStates.Shop, GameStates.Shop)]                 // Shop is no toggle
        [InlineData(GameStates.Cutscene, GameStates.Pause)]            // no pause during a cutscene
        [InlineData(GameStates.Freeze, GameStates.Inventory)]          // no bag while the game is held
        public void TransitionsOutsideTheTableAreRefused(GameStates first, GameStates refused)
        {
            // Each refused request leaves the first state in place, raises no change event and
            // logs one warning.
            BuildScene();
            states.ChangeState(first);
            states.ChangeState(refused);
            Assert.Equal(first, states.CurrentState);
            Assert.Equal(new[] { first }, changes);
            Assert.Single(warnings);
        }

        [Fact]
        public void PauseRaisesItsOwnEventsBeforeStateChanged()
        {
            BuildScene();
            var order = new List<string>();
            GameEventManager.instance.OnSwitchedFromSomeWhereToPause += () => order.Add("toPause");
            GameEventManager.instance.OnSwitchedFromPauseToGameplay += () => order.Add("pauseToGameplay");
            GameEventManager.instance.OnStateChanged += s => order.Add(s.ToString());

            // Pause, settings, back to Pause, then Pause again: the second Pause request while
            // paused toggles back to Gameplay.
            states.ChangeState(GameStates.Pause);
            states.ChangeState(GameStates.SettingsSubMenu);
            states.ChangeState(GameStates.Pause);
            states.ChangeState(GameStates.Pause);

            // Entering Pause raises toPause before StateChanged every time, including on the
            // return from settings, and pauseToGameplay likewise comes before its StateChanged.
            Assert.Equal(new[] { "toPause", "Pause", "SettingsSubMenu", "toPause", "Pause", "pauseToGameplay", "Gameplay" }, order);

            // the pause menu's settings left straight for play unpause too; settings opened from play do not
            order.Clear();
            foreach (GameStates state in new[] { GameStates.Pause, GameStates.SettingsSubMenu, GameStates.Gameplay, GameStates.SettingsSubMenu, GameStates.Gameplay })
                states.ChangeState(state);
            // Only the first settings exit raises pauseToGameplay, because those settings were
            // entered from Pause; the second time they were entered from Gameplay.
            Assert.Equal(new[] { "toPause", "Pause", "SettingsSubMenu", "pauseToGameplay", "Gameplay", "SettingsSubMenu", "Gameplay" }, order);
        }
    }
}
