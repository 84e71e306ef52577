// Host: the sound, camera and sight parts that every scene of a kind holds, as its scene file would. Levels: the
// follow camera (a position composer with a dead zone, the start and default camera of the camera switcher,
// listening to the shake impulses), the camera shake, fade, emoji and post effects, the music and sound observers,
// the heartbeat countdown, the music mixer, the active-player mark and the controls panel that slides in from the
// pause menu; on the player its sprite sorting and billboard, its aim marker and the upgrade bar. Menus and levels:
// a click and hover sound on every button and toggle; the menus' own music.
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class AudioCamParts
    {
        public const string MenuMusic = "MenuTheme";

        /// <summary>The level's camera follows the player once it leaves the middle of the screen, and takes the shakes.</summary>
        public static void FollowCamera(CinemachineCamera vcam)
        {
            CinemachinePositionComposer composer = vcam.gameObject.AddComponent<CinemachinePositionComposer>();
            composer.CameraDistance = vcam.transform.position.y - LevelScene.PlayerStart.y;
            composer.Damping = new Vector3(0.5f, 0.5f, 0.5f);
            composer.Composition.DeadZone = new ScreenComposerSettings.DeadZoneSettings { Enabled = true, Size = new Vector2(0.7f, 0.7f) };
            vcam.gameObject.AddComponent<CameraRegister>().Set("isStartCam", true).Set("isDefaultCam", true);
            vcam.gameObject.AddComponent<CinemachineImpulseListener>();
        }

        /// <summary>CamShake's shake is an impulse on the listening cameras.</summary>
        public static CamShake MakeCamShake()
        {
            GameObject go = Make("CamShake");
            CinemachineImpulseSource impulse = go.AddComponent<CinemachineImpulseSource>();
            impulse.DefaultVelocity = new Vector3(0.3f, 0, 0.3f);
            impulse.ImpulseDefinition.ImpulseDuration = 0.3f;
            CamShake shake = go.AddComponent<CamShake>();
            shake.DoShake = new UnityEvent();
            shake.DoShake.AddPersistentListener(impulse, nameof(CinemachineImpulseSource.GenerateImpulse));
            return shake;
        }

        /// <summary>The level's overlays and effects: the fade, the emoji, the rewind's colour grading and the active player's mark.</summary>
        public static void LevelSights(Canvas hud)
        {
            Image fade = MakeUi("Fade", hud.transform).AddComponent<Image>();
            fade.sprite = Sprite.Create("Black");
            Make("CameraFade").AddComponent<CameraFade>().fadeImage = fade;

            GameObject emoji = MakeUi("Emoji", hud.transform);
            emoji.AddComponent<Image>().sprite = Sprite.Create("Emoji");
            Make("EmojiController").AddComponent<EmojiController>().emoji = emoji.transform;

            PostProcessProfile profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.settings.Add(ScriptableObject.CreateInstance<ColorGrading>());
            PostProcessVolume volume = Make("PostProcessVolume").AddComponent<PostProcessVolume>();
            volume.sharedProfile = profile;
            Make("PostEffectManager").AddComponent<PostEffectManager>().postProcessingVolume = volume;

            SpriteRenderer mark = LevelScene.Prefab("ActivePlayerMark").AddComponent<SpriteRenderer>();
            mark.sprite = Sprite.Create("ActivePlayer");
            Make("MarkActivePlayer").AddComponent<MarkActivePlayer>().Set("markPrefab", mark.gameObject);
        }

        /// <summary>When a death is over the screen comes back from black.</summary>
        public static void FadeInAfterDeath(GameManager gameManager)
        {
            gameManager.OnDeathFinished = new UnityEvent();
            gameManager.OnDeathFinished.AddPersistentListener(Object.FindObjectOfType<CameraFade>(), nameof(CameraFade.FadeIn), 2f);
        }

        /// <summary>The level's music, its sound observer, the heartbeat when the player waits too long and the mixer's beat snapshots.</summary>
        public static void LevelSounds()
        {
            Make("LevelMusicManager").AddComponent<LevelMusicManager>().Set("gameVersionConfig", Assets.Config);
            Make("SoundObserver").AddComponent<SoundObserver>();
            Make("PlayerMoveCountDown").AddComponent<PlayerMoveCountDown>();
            AudioMixer mixer = new AudioMixer { name = "Master" };
            MusciController music = Make("MusicController").AddComponent<MusciController>();
            music.masterMixer = mixer;
            music.onSnap = new AudioMixerSnapshot { name = "BeatOn", audioMixer = mixer };
            music.offSnap = new AudioMixerSnapshot { name = "BeatOff", audioMixer = mixer };
        }

        /// <summary>A panel with the bound keys that the pause menu's Controls button slides in and out.</summary>
        public static void ControlsPanel(Canvas pauseCanvas)
        {
            Button toggle = MakeButton("Controls", pauseCanvas.transform);
            GameObject panel = MakeUi("ControlsPanel", pauseCanvas.transform);
            MenuParts.KeyBindingLabel("ControlsKeys", panel.transform, "Move: [Up] [Left] [Down] [Right], interact: [Interact], bag: [Bag]");
            panel.AddComponent<TweenInOut>()
                .Set("tweenParent", (RectTransform)panel.transform)
                .Set("hidePos", new Vector2(-1500, 0))
                .Set("showPos", Vector2.zero)
                .Set("toggleButton", toggle);
        }

        /// <summary>On the player prefab: the sprite sorted by where it stands and turned to the camera, the aim marker and the upgrade bar.</summary>
        public static void PlayerSights(GameObject player, SpriteRenderer sprite, Transform ui)
        {
            sprite.gameObject.AddComponent<SortSpriteDynamic>().spriteR = sprite;
            sprite.gameObject.AddComponent<BillboardOneAxis>();

            LineRenderer line = LevelScene.Prefab("AimLine").AddComponent<LineRenderer>();
            GameObject aimMark = LevelScene.Prefab("FieldMark");
            aimMark.AddComponent<SpriteRenderer>().sprite = Sprite.Create("FieldMark");
            aimMark.SetActive(false);
            player.AddComponent<FieldMarker>().Set("lineRendererPrefab", line).Set("markPrefab", aimMark);

            GameObject bar = MakeUi("UpgradeBar", ui);
            UIFillTweener fill = bar.AddComponent<UIFillTweener>()
                .Set("bar", bar.AddComponent<Image>())
                .Set("label", MakeText("UpgradeBarLabel", bar.transform));
            player.GetComponent<UpgradeStorage>().Set("uIFillTweener", fill);
        }

        /// <summary>The FX particles sort by where they play (they move with each use).</summary>
        public static ParticleSystem SortedParticle(GameObject prefab)
        {
            ParticleSystemRenderer renderer = prefab.AddComponent<ParticleSystemRenderer>();
            prefab.AddComponent<SortParticleStatic>().Set("nonStatic", true).particleRenderer = renderer;
            return prefab.AddComponent<ParticleSystem>();
        }

        /// <summary>The scene's button sounds: every button and toggle (shown or not) tells its hover and click, and the observer plays them.</summary>
        public static void ButtonSounds()
        {
            Make("PersistentSoundObserver").AddComponent<PersistentSoundObserver>();
            foreach (Selectable selectable in Object.FindObjectsOfType<Selectable>(true))
                selectable.gameObject.AddComponent<ButtonSound>().Set("button", selectable);
        }

        /// <summary>A menu's sounds: the menu music, which carries on from one menu to the next, and the button sounds.</summary>
        public static void MenuSounds()
        {
            Make("MenuMusic").AddComponent<EnterExitMusicManager>().Set("musicID", MenuMusic);
            ButtonSounds();
        }
    }
}
