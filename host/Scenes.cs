// Host: one builder per scene name, standing in for the scene files. Each creates that scene's GameObjects
// from the game's own components and sets their serialized fields as the scene file would.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Video;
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
            foreach (string level in Assets.Levels)
                Engine.RegisterScene(level, () => LevelScene.Build(level));
            Engine.RegisterScene(Assets.Splash, BuildSplash);
            Engine.RegisterScene(Assets.StartMenu, BuildStartMenu);
            Engine.RegisterScene(Assets.Intro, BuildIntro);
            Engine.RegisterScene(Assets.FinishScreen, BuildFinishScreen);
            Engine.RegisterScene(Assets.LevelSelect, LevelSelectScene.Build);
            Engine.RegisterScene(TestScene, BuildTestScene);
        }

        /// <summary>The loader that survives scene loads; every scene has one, as a duplicate destroys itself.</summary>
        static void AddLoadingManager() => Make("LoadingManager").AddComponent<LoadingManager>();

        static void BuildEmpty(string name)
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
        }

        /// <summary>The developers' test scene, reached only as the host's first scene: the crash logger with the
        /// example that crashes a second after the start, and the other test and example components.</summary>
        public const string TestScene = "TestScene";

        public static void BuildTestScene()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            Make("CrashLogger").AddComponent<CrashLogger>();
            Make("CrashExample").AddComponent<CrashExample>();
            Make("SteamInputKeyboardTest").AddComponent<SteamInputKeyboardTest>();
            Make("Simulator").AddComponent<Simulator>();
            Make("FreeMoveHandleExample").AddComponent<FreeMoveHandleExample>();
        }

        /// <summary>The first scene: the crash logger survives every later load from here.</summary>
        public static void BuildSplash()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
            Make("CrashLogger").AddComponent<CrashLogger>();
            Make("Splash").AddComponent<LoadLevelAfterTime>()
                .Set("waitTime", 3f)
                .Set("config", Assets.Config);
        }

        /// <summary>The intro video; its end or the skip action loads the first level.</summary>
        public static void BuildIntro()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
            VideoPlayer video = Make("Video").AddComponent<VideoPlayer>();
            video.length = 8;
            Make("StopMusic").AddComponent<StopMusicOnEnter>();
            Make("VideoSceneLoader").AddComponent<VideoSceneLoader>()
                .Set("videoPlayer", video)
                .Set("sceneToLoad", Assets.Levels[0])
                .Set("inputActionToSkipp", InputActionReference.Create(InputSystem.actions.FindAction("Player/Skipp")));
        }

        public const string FinishMusic = "Credits";

        /// <summary>The end of the game with its music; submit goes back to the start menu.</summary>
        public static void BuildFinishScreen()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
            MakeText("Thanks", MakeCanvas("Canvas").transform, "Thanks for playing");
            Make("FinishMusic").AddComponent<PlayMusicOnEnter>().Set("musicID", FinishMusic);
            Make("LoadLevelOnInput").AddComponent<LoadLevelOnInput>()
                .Set("sceneToLoad", Assets.Level(Assets.StartMenu))
                .Set("inputActionForLevelLoad", InputActionReference.Create(InputSystem.actions.FindAction("UI/Submit")));
        }

        /// <summary>The saving system and the progress store, which holds the start menu as its one entry until a save is loaded.</summary>
        public static (SavingSystem, ProgressStore) MakeProgress()
        {
            SavingSystem savingSystem = Make("SavingSystem").AddComponent<SavingSystem>();
            GameObject progress = Make("ProgressStore");
            progress.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "progress");
            ProgressStore progressStore = progress.AddComponent<ProgressStore>();
            progressStore.Set("clearedStages", new System.Collections.Generic.List<string> { Assets.StartMenu });
            return (savingSystem, progressStore);
        }

        public static void BuildStartMenu()
        {
            Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            AddLoadingManager();
            EventSystem eventSystem = MakeEventSystem();

            (SavingSystem savingSystem, ProgressStore progressStore) = MakeProgress();

            Canvas canvas = MakeCanvas("Canvas");
            Button start = MakeButton("Start", canvas.transform);
            Button delete = MakeButton("DeleteSave", canvas.transform, "Delete save game");
            delete.onClick.AddPersistentListener(delete.gameObject.AddComponent<DeleteGameButton>(), nameof(DeleteGameButton.Delete));
            Button quit = MakeButton("Quit", canvas.transform);
            quit.onClick.AddPersistentListener(quit.gameObject.AddComponent<QuitGame>(), nameof(QuitGame.Quit));

            // the settings and controls panels, which their buttons open and Back closes (the buttons' click lists)
            Button settings = MakeButton("Settings", canvas.transform);
            Button controls = MakeButton("Controls", canvas.transform);
            Button back = MakeButton("Back", canvas.transform);
            GameObject settingsPanel = MakeUi("SettingsPanel", canvas.transform);
            MenuParts.Settings(settingsPanel.transform);
            GameObject controlsPanel = MakeUi("ControlsPanel", canvas.transform);
            MenuParts.KeyBindingLabel("MoveKeys", controlsPanel.transform, "Move: [Up] [Left] [Down] [Right]");
            MenuParts.KeyBindingLabel("ActionKeys", controlsPanel.transform, "Confirm: [Confirm], cancel: [Cancel], interact: [Interact], bag: [Bag], pause: [Pause]");
            // each panel pops up with a bounce (UiTweener) when its button is clicked and goes when Back is
            UiTweener settingsPopup = Popup("SettingsPopup", settingsPanel);
            UiTweener controlsPopup = Popup("ControlsPopup", controlsPanel);
            settings.onClick.AddPersistentListener(settingsPopup, nameof(UiTweener.Appear));
            controls.onClick.AddPersistentListener(controlsPopup, nameof(UiTweener.Appear));
            back.onClick.AddPersistentListener(settingsPopup, nameof(UiTweener.Dissapear));
            back.onClick.AddPersistentListener(controlsPopup, nameof(UiTweener.Dissapear));
            Make("NavigationFocus").AddComponent<StartMenuNavigationFocus>()
                .Set("eventSystem", eventSystem)
                .Set("defaultFocus", start.gameObject)
                .Set("settingsFocus", settingsPanel.transform.Find("CamShake").gameObject)
                .Set("controllsFocus", back.gameObject)
                .Set("ChangeToSettings", new[] { settings })
                .Set("ChangeToControlls", controls)
                .Set("ChangeToDefault", back);

            TextMeshProUGUI version = MakeText("Version", canvas.transform);
            Make("VersionInfo", canvas.transform).AddComponent<VersionInfoDisplay>()
                .Set("gameConfig", Assets.Config)
                .Set("label", version);

            Make("StartMenuManager").AddComponent<StartMenuManager>()
                .Set("startBTN", start)
                .Set("savingSystem", savingSystem)
                .Set("progressStore", progressStore)
                .Set("gameVersionConfig", Assets.Config);
            AudioCamParts.MenuSounds();
        }

        /// <summary>A hidden panel that pops up from nothing.</summary>
        static UiTweener Popup(string name, GameObject panel)
        {
            panel.SetActive(false);
            panel.transform.localScale = Vector3.zero;
            return Make(name, panel.transform.parent).AddComponent<UiTweener>()
                .Set("popupObjects", new[] { (RectTransform)panel.transform })
                .Set("appearObjects", new GameObject[0]);
        }
    }
}
