// Host: the menu parts of the start menu and the levels. The settings panel (PersistantGameSettings with its
// toggles), key-binding labels, and the level's state UI: the pause and settings menus shown per game state with
// their buttons usable only then, the HUD hidden while paused, the focus per state, the enemy-stats group and
// the input hints (by device, and the input icons of the interact and bag actions).
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class MenuParts
    {
        public static Toggle MakeToggle(string name, Transform parent, string label)
        {
            GameObject go = MakeUi(name, parent);
            Toggle toggle = go.AddComponent<Toggle>();
            toggle.targetGraphic = go.AddComponent<Image>();
            MakeText(name + "Label", go.transform, label);
            return toggle;
        }

        /// <summary>The settings toggles with the settings component that loads, shows and saves them.</summary>
        public static PersistantGameSettings Settings(Transform parent)
        {
            Toggle camShake = MakeToggle("CamShake", parent, "Camera shake");
            Toggle hard = MakeToggle("Hard", parent, "Hard: no danger warning on the walk preview");
            Toggle toolCost = MakeToggle("ToolCostStep", parent, "Switching the drink while aiming costs the step");
            return Make("PersistantGameSettings", parent).AddComponent<PersistantGameSettings>()
                .Set("camShakeToggle", camShake)
                .Set("hardDifficultyToggle", hard)
                .Set("changeToolCostStepToggle", toolCost);
        }

        /// <summary>A text whose [Name] parts show the keys bound to those names.</summary>
        public static TextMeshProUGUI KeyBindingLabel(string name, Transform parent, string text)
        {
            TextMeshProUGUI label = MakeText(name, parent);
            label.gameObject.AddComponent<KeybindingLabel>()
                .Set("label", label)
                .Set("bindingReference", InputAssets.KeyBindings)
                .Set("bindingName", text);
            return label;
        }

        /// <summary>The level's menus and HUD parts that follow the game state; built after the HUD, pause menu and end screen.</summary>
        public static void LevelUi(Canvas hud, Canvas pauseCanvas, Button resume, Button next)
        {
            // the pause menu shows in Pause, and only then are its buttons usable
            pauseCanvas.gameObject.AddComponent<ToggleCanvasOnStateChange>().Set("canvas", pauseCanvas).Set("activeOnState", GameStates.Pause);
            Button settingsButton = MakeButton("Settings", pauseCanvas.transform);
            settingsButton.gameObject.AddComponent<StateChangeButton>().Set("button", settingsButton).Set("stateToSet", GameStates.SettingsSubMenu);
            pauseCanvas.gameObject.AddComponent<ActivateChildUiInteractionOnStateChange>()
                .Set("uiChilds", new Selectable[] { resume, settingsButton })
                .Set("activeGameState", GameStates.Pause);

            // the settings sub menu, back to the pause menu
            Canvas settingsCanvas = MakeCanvas("SettingsMenu");
            settingsCanvas.enabled = false;
            settingsCanvas.gameObject.AddComponent<ToggleCanvasOnStateChange>().Set("canvas", settingsCanvas).Set("activeOnState", GameStates.SettingsSubMenu);
            PersistantGameSettings settings = Settings(settingsCanvas.transform);
            Button back = MakeButton("SettingsBack", settingsCanvas.transform, "Back");
            back.gameObject.AddComponent<StateChangeButton>().Set("button", back).Set("stateToSet", GameStates.Pause);

            // the HUD hides while paused; its settings toggle opens and closes the settings from play
            hud.gameObject.AddComponent<HideDuringState>().Set("canvas", hud).Set("hideState", GameStates.Pause);
            Toggle settingsToggle = MakeToggle("SettingsToggle", hud.transform, "Settings");
            settingsToggle.gameObject.AddComponent<StateToggleButton>()
                .Set("button", settingsToggle)
                .Set("backState", GameStates.Gameplay)
                .Set("stateToSet", GameStates.SettingsSubMenu);
            GameObject ingameStats = MakeUi("IngameStats", hud.transform);
            MakeText("IngameStatsLabel", ingameStats.transform, "Enemy stats");
            ingameStats.SetActive(false);
            Make("ToggleIngameStats", hud.transform).AddComponent<ToggleIngameStats>().Set("toggleGRP", ingameStats);
            InputHints(hud.transform);

            GameObject camShake = settings.Get("camShakeToggle") is Toggle t ? t.gameObject : null;
            Make("UiFocusController").AddComponent<UiFocusController>()
                .Set("defaultPauseMenuButton", resume.gameObject)
                .Set("defaultSettingsButton", camShake)
                .Set("eventSystem", Object.FindObjectOfType<EventSystem>())
                .Set("focusTwins", new[]
                {
                    new FocusTwins { gameState = GameStates.Pause, focusObject = resume.gameObject, getInputEvents = true },
                    new FocusTwins { gameState = GameStates.SettingsSubMenu, focusObject = camShake, getInputEvents = true },
                    new FocusTwins { gameState = GameStates.GameOverScreen, focusObject = next.gameObject, getInputEvents = true },
                    new FocusTwins { gameState = GameStates.Gameplay, focusObject = null, getInputEvents = false },
                });
            Make("GameStateKontext").AddComponent<GameStateKontext>();
        }

        /// <summary>
        /// Key hints while the mouse and keyboard are in use, pad hints while the gamepad is (the hints listen
        /// before the observer's first broadcast), and the icons of the interact and bag actions.
        /// </summary>
        static void InputHints(Transform hud)
        {
            GameObject keys = KeyBindingLabel("KeyboardHints", hud, "[Interact] interact, [Bag] bag, [Pause] pause").gameObject;
            GameObject pad = MakeText("GamepadHints", hud, "X interact, View bag, Menu pause").gameObject;
            GameObject hints = Make("InputHints", hud);
            ActivateOnInputChange keysHint = hints.AddComponent<ActivateOnInputChange>()
                .Set("stateToBeActive", InputObserver.InputStates.MOUSEANDKEYBOARD)
                .Set("objectToToggle", keys);
            ActivateOnInputChange padHint = hints.AddComponent<ActivateOnInputChange>()
                .Set("stateToBeActive", InputObserver.InputStates.GAMEPAD)
                .Set("objectToToggle", pad);
            InputObserver observer = hints.AddComponent<InputObserver>();
            keysHint.Set("observer", observer);
            padHint.Set("observer", observer);

            InputAssets.MakeGlobals();
            MakeText("IconHints", hud).gameObject.AddComponent<LocalizeStringEvent>()
                .Set("m_StringReference", new LocalizedString("Hints", "Interact"));
        }

        /// <summary>The input icons on the player: they write the icons of the hint actions for the scheme in use.</summary>
        public static void AddInputIcon(GameObject player, InputUpdate input)
        {
            var configs = new GlobalLocaStringConfig[InputAssets.IconActions.Length];
            for (int i = 0; i < configs.Length; i++)
                configs[i] = new GlobalLocaStringConfig
                {
                    inputAction = InputActionReference.Create(InputSystem.actions.FindAction(InputAssets.IconActions[i].action)),
                    connectedToGlobalLocaVar = "Input",
                    locaVarPath = InputAssets.IconActions[i].variable,
                };
            player.AddComponent<InputIcon>()
                .Set("actionMappedToLocaVar", configs)
                .Set("inputLib", InputAssets.IconLib)
                .Set("playerInput", player.AddComponent<PlayerInput>())
                .Set("inputUpdate", input);
        }
    }
}
