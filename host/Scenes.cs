// Host: one builder per scene name, standing in for the scene files. Each creates that scene's GameObjects
// from the game's own components and sets their serialized fields as the scene file would.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Host.SceneKit;

namespace Host
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            foreach (string name in Assets.SceneNames())
                Engine.RegisterScene(name, () => BuildEmpty(name));
            Engine.RegisterScene(Assets.Splash, BuildSplash);
            Engine.RegisterScene(Assets.StartMenu, BuildStartMenu);
        }

        /// <summary>The loader that survives scene loads; every scene has one, as a duplicate destroys itself.</summary>
        static void AddLoadingManager() => Make("LoadingManager").AddComponent<LoadingManager>();

        static void BuildEmpty(string name)
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
        }

        public static void BuildSplash()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
            Make("Splash").AddComponent<LoadLevelAfterTime>()
                .Set("waitTime", 3f)
                .Set("config", Assets.Config);
        }

        public static void BuildStartMenu()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
            MakeEventSystem();

            GameObject saving = Make("SavingSystem");
            SavingSystem savingSystem = saving.AddComponent<SavingSystem>();
            GameObject progress = Make("ProgressStore");
            progress.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "progress");
            ProgressStore progressStore = progress.AddComponent<ProgressStore>();
            progressStore.Set("clearedStages", new System.Collections.Generic.List<string> { Assets.StartMenu });

            Canvas canvas = MakeCanvas("Canvas");
            Button start = MakeButton("Start", canvas.transform);
            Button delete = MakeButton("DeleteSave", canvas.transform, "Delete save game");
            delete.onClick.AddPersistentListener(delete.gameObject.AddComponent<DeleteGameButton>(), nameof(DeleteGameButton.Delete));
            Button quit = MakeButton("Quit", canvas.transform);
            quit.onClick.AddPersistentListener(quit.gameObject.AddComponent<QuitGame>(), nameof(QuitGame.Quit));

            TextMeshProUGUI version = MakeText("Version", canvas.transform);
            Make("VersionInfo", canvas.transform).AddComponent<VersionInfoDisplay>()
                .Set("gameConfig", Assets.Config)
                .Set("label", version);

            Make("StartMenuManager").AddComponent<StartMenuManager>()
                .Set("startBTN", start)
                .Set("savingSystem", savingSystem)
                .Set("progressStore", progressStore)
                .Set("gameVersionConfig", Assets.Config);
        }
    }
}
