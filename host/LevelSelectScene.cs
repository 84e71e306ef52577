// Host: the level-select scene, standing in for its scene file. One dot a stage of the level list (however
// many it holds), in a row that the navigate input walks; each dot shows whether its stage is cleared or still
// locked, as the saved progress says. Submit opens the enter-stage menu, a second submit loads the stage and
// cancel closes the menu. Back returns to the start menu; DeleteSave deletes the save file.
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using System.Collections.Generic;
using static Host.SceneKit;

namespace Host
{
    public static class LevelSelectScene
    {
        public static void Build()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            Make("LoadingManager").AddComponent<LoadingManager>();
            MakeEventSystem();
            (SavingSystem saving, ProgressStore progress) = Scenes.MakeProgress();

            Canvas canvas = MakeCanvas("Canvas");
            List<LevelInfos> levels = Assets.Config.activeLevelList.Levels;
            var elements = new NavigationElement[levels.Count];
            for (int i = 0; i < levels.Count; i++)
            {
                string stage = levels[i].LevelName();
                GameObject dot = MakeUi(stage, canvas.transform);
                dot.transform.localPosition = new Vector3(i * 100, 0, 0);
                dot.AddComponent<Image>().sprite = Sprite.Create("Dot");
                MakeText(stage + "Label", dot.transform, stage);
                elements[i] = dot.AddComponent<NavigationElement>();
                dot.AddComponent<LevelSelectDot>()
                    .Set("level", levels[i])
                    .Set("highlight", MakeMark(stage + "Highlight", dot.transform, "Highlight"))
                    .Set("progressStore", progress)
                    .Set("unlockedBy", i > 0 ? levels[i - 1] : null)
                    .Set("clearedMark", MakeMark(stage + "Cleared", dot.transform, "Cleared"))
                    .Set("lockedMark", MakeMark(stage + "Locked", dot.transform, "Lock"));
            }
            for (int i = 0; i < elements.Length; i++)
                elements[i].Set("left", i > 0 ? elements[i - 1] : null).Set("right", i + 1 < elements.Length ? elements[i + 1] : null);

            GameObject enterStage = MakeUi("EnterStage", canvas.transform);
            CanvasGroup enterStageMenu = enterStage.AddComponent<CanvasGroup>();
            MakeText("EnterStageLabel", enterStage.transform, "Enter the stage? (confirm / cancel)");

            Button back = MakeButton("Back", canvas.transform);
            back.onClick.AddPersistentListener(back.gameObject.AddComponent<LoadLevelOnClick>().Set("levelToLoad", Assets.StartMenu), nameof(LoadLevelOnClick.Load));
            Button delete = MakeButton("DeleteSave", canvas.transform, "Delete save game");
            delete.onClick.AddPersistentListener(delete.gameObject.AddComponent<DeleteSaveGame>(), nameof(DeleteSaveGame.TriggerDelete));

            Make("LevelSelectMenu").AddComponent<LevelSelectMenu>()
                .Set("startElement", elements[0])
                .Set("navigateAction", InputActionReference.Create(InputSystem.actions.FindAction("UI/Navigate")))
                .Set("submitAction", InputActionReference.Create(InputSystem.actions.FindAction("UI/Submit")))
                .Set("cancelAction", InputActionReference.Create(InputSystem.actions.FindAction("UI/Cancel")))
                .Set("enterStageMenu", enterStageMenu)
                .Set("savingSystem", saving);
            AudioCamParts.MenuSounds();
        }

        /// <summary>An image on the dot that is shown or hidden as a whole.</summary>
        static GameObject MakeMark(string name, Transform dot, string sprite)
        {
            GameObject mark = MakeUi(name, dot);
            mark.AddComponent<Image>().sprite = Sprite.Create(sprite);
            mark.SetActive(false);
            return mark;
        }
    }
}
