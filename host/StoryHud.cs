// Host: the story parts of every level's HUD and of the player prefab, standing in for their place in the scene
// files: the cutscene text box, the Vorsteller card, the hint windows with their observer and close queue, the
// narration presenters and the reactive narrator; on the player the control hint and the new-item popup.
// Their texts come from the string tables Tutorial and Narration (Assets/Localization).
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class StoryHud
    {
        static LocalizedString Hint(string key) => new LocalizedString("Tutorial", key);
        static LocalizedString Line(string key) => new LocalizedString("Narration", key);

        public static void Build(Transform hud)
        {
            GameObject box = MakeUi("CutsceneText", hud);
            box.AddComponent<CutsceneText>()
                .Set("textLabel", MakeText("CutsceneLabel", box.transform))
                .Set("image", MakeUi("CutsceneImage", box.transform).AddComponent<Image>());

            Canvas card = MakeCanvas("Vorsteller");
            card.gameObject.AddComponent<Vorsteller>()
                .Set("vortellerCanvas", card)
                .Set("canvasGroup", card.gameObject.AddComponent<CanvasGroup>())
                .Set("label", MakeText("VorstellerLabel", card.transform))
                .Set("vorstellerImage", MakeUi("VorstellerImage", card.transform).AddComponent<Image>())
                .Set("bg01", MakeUi("VorstellerBg01", card.transform).transform)
                .Set("bg02", MakeUi("VorstellerBg02", card.transform).transform);

            HintWindowCloseCue cue = Make("HintWindowCloseCue").AddComponent<HintWindowCloseCue>();
            // The close input, as the scene's input events wire it: cancel closes the newest hint first.
            InputSystem.actions.FindAction("TargetCanceled").performed += _ => { if (cue) cue.CloseCue(); };

            GameObject help = Make("HelpSystem");
            help.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "help");
            help.AddComponent<HelpSystemObserver>()
                .Set("bagHint", Window("Bag", hud))
                .Set("openBagHint", Window("OpenBag", hud))
                .Set("showDangerAreaHint", Window("DangerArea", hud))
                .Set("instantEffectHint", Window("InstantEffect", hud))
                .Set("skippHint", Window("Skip", hud))
                .Set("pushHint", Window("Push", hud))
                .Set("slotSelectHint", Window("SlotSelect", hud))
                .Set("upgradeHint", Window("Upgrade", hud))
                .Set("upgradeEquipHint", Window("UpgradeEquip", hud))
                .Set("walkHint", Window("Walk", hud))
                .Set("targetHint", Window("Target", hud))
                .Set("genericHint", Window("Generic", hud, false));

            Make("GameEventNarration").AddComponent<GameEventNarration>();
            TextMeshProUGUI narrator = MakeText("NarratorLabel", hud);
            Make("DrivenReactiveNarration").AddComponent<DrivenReactiveNarration>()
                .Set("typeWriter", narrator.gameObject.AddComponent<TypeWriter>().Set("textMesh", narrator));
            Make("ReactiveNarrator").AddComponent<ReactiveNarrator>()
                .Set("onCombatStartPool", new[] { Line("CombatStart1"), Line("CombatStart2") })
                .Set("onCombatEndPool", new[] { Line("CombatEnd") })
                .Set("onPlayerDiedPool", new[] { Line("PlayerDied") })
                .Set("onDoorOpenedPool", new[] { Line("DoorOpened") })
                .Set("onLevelFinishedPool", new[] { Line("LevelFinished") })
                .Set("onEnemyKilledPool", new[] { Line("EnemyKilled1"), Line("EnemyKilled2"), Line("EnemyKilled3") })
                .Set("onTroopsPool", new[] { Line("Troops") })
                .Set("onPlayerGotHurtPool", new[] { Line("PlayerGotHurt") })
                .Set("onPlayerIsInDangerPool", new[] { Line("PlayerInDanger") });
        }

        /// <summary>A hint window: its panel (shown and hidden) holding the label with the hint's table entry.</summary>
        static HintWindow Window(string name, Transform hud, bool localized = true)
        {
            GameObject window = MakeUi(name + "Hint", hud);
            GameObject panel = MakeUi(name + "HintPanel", window.transform);
            TextMeshProUGUI label = MakeText(name + "HintText", panel.transform);
            if (localized) label.gameObject.AddComponent<LocalizeStringEvent>().Set("m_StringReference", Hint(name));
            return window.AddComponent<HintWindow>()
                .Set("visObjects", new[] { panel })
                .Set("textField", label);
        }

        /// <summary>The player's own hint parts: the control hint (keyboard walking wording until the player's
        /// state or input scheme changes it) and the popup that shows each new drink.</summary>
        public static void BuildPlayerParts(Transform ui, InputUpdate input, UpgradeStorage upgrades)
        {
            TextMeshProUGUI controls = MakeText("ControlsHintLabel", ui);
            LocalizeStringEvent controlsLabel = controls.gameObject.AddComponent<LocalizeStringEvent>()
                .Set("m_StringReference", Hint("KeyboardWalk"));
            Make("ControllsHint", ui).AddComponent<ControllsHint>()
                .Set("mouseWalkHint", Hint("MouseWalk"))
                .Set("mouseAimHint", Hint("MouseAim"))
                .Set("keyboradWalkHint", Hint("KeyboardWalk"))
                .Set("keyboardAimHint", Hint("KeyboardAim"))
                .Set("connectedPlayerInput", input)
                .Set("controllerHintLabel", controlsLabel);

            ToolHintObserver observer = Make("ToolHintObserver", ui).AddComponent<ToolHintObserver>().Set("upgradeStorage", upgrades);
            GameObject popup = MakeUi("ItemCollected", ui);
            popup.AddComponent<ItemCollectedDisplay>()
                .Set("canvasGroup", popup.AddComponent<CanvasGroup>())
                .Set("toolImage", MakeUi("ItemCollectedImage", popup.transform).AddComponent<Image>())
                .Set("hintObserver", observer)
                .Set("hideButton", MakeButton("HideItemCollected", popup.transform, "OK"))
                .Set("dynamicLoclizedHeadline", MakeText("ItemCollectedName", popup.transform).gameObject.AddComponent<LocalizeStringEvent>())
                .Set("descriptionLocalizedEvent", MakeText("ItemCollectedDescription", popup.transform).gameObject.AddComponent<LocalizeStringEvent>());
        }
    }
}
