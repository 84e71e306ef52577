// Host: the level "Cave", a long hall of sound, camera and sight spots in the order the player walks them (to the
// right along z=1): a splash (particles and a sound), a waterfall sound that starts on the first entry and is
// stopped a tile on, a music area whose track starts on entering and fades out on leaving, a stretch where the
// camera follows, a room that fixes the camera above it, a spot that takes a reference camera's view, a lookout
// whose own (turned) Cinemachine camera takes over until the way back to the default one, an emoji spot, and a beam
// to the far hall, after which the camera cuts to the player. Dressing: bats by the music area that flap while the
// player moves (the near one heard, the far one too far from the camera), torches (sorted, turned to the camera,
// their flames sorted by the torch), water whose UV frames run, a barrel and a moving platform sorted as groups (a
// chain's UV frames follow the platform) and rubble that may be gone.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using static Host.SceneKit;

namespace Host
{
    public static class AudioCamArea
    {
        public const string Cave = "Cave";
        public const string CaveMusic = "Atmo_Cave", WaterMusic = "Atmo_Water", WaterfallSound = "Waterfall", BatSound = "BatFlap";
        public static readonly Vector3Int PlayerStart = new Vector3Int(1, 1, 1);
        public const int Splash = 2, Waterfall = 3, WaterfallStop = 4, MusicFrom = 6, MusicStop = 9;
        public const int CamRoomFrom = 18, CamRoomTo = 20, ZoomFrom = 22, ZoomTo = 23, Lookout = 25, LookoutBack = 28, Emoji = 29, Beam = 31;
        public static readonly Vector3Int BeamTarget = new Vector3Int(40, 1, 1), Exit = new Vector3Int(44, 1, 1);
        public static readonly Vector3 NearBat = new Vector3(6, 1, 3), FarBat = new Vector3(6, 1, -14);
        public static readonly Vector3 LookoutCam = new Vector3(26.5f, 9, -4), LookoutAngles = new Vector3(60, 20, 0);

        static Transform level;

        public static void Build()
        {
            level = Make("Level").transform;
            Object.FindObjectOfType<MapManager>().Set("mapSize", new Vector3Int(48, 8, 9));
            foreach ((int from, int to) in new[] { (0, 32), (38, 44) })
            {
                LevelScene.Floor(level, from, to, 0, 2);
                for (int x = from; x <= to; x++)
                {
                    LevelScene.Entity("Wall", new Vector3Int(x, 1, -1), true, level);
                    LevelScene.Entity("Wall", new Vector3Int(x, 1, 3), true, level);
                }
            }
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = PlayerStart;
            LevelScene.MakeExit(level, Exit);

            SoundSpots();
            CameraSpots();
            Dressing();
        }

        /// <summary>A trigger across the hall's width over the tiles from x to toX.</summary>
        static GameObject Spot(string name, int x, int toX = -1)
        {
            if (toX < x) toX = x;
            GameObject go = LevelScene.TriggerBox(name, level, new Vector3Int(x, 1, 1));
            go.transform.position = new Vector3((x + toX) / 2f, 1, 1);
            go.GetComponent<BoxCollider>().size = new Vector3(toX - x + 0.4f, 0.5f, 2.4f);
            return go;
        }

        /// <summary>A TriggerAction whose event (as the scene's inspector sets it) calls methodName on each target.</summary>
        static void OnEnter(string name, int x, string methodName, object argument, params Object[] targets)
        {
            TriggerAction action = Spot(name, x).AddComponent<TriggerAction>();
            action.triggered = new UnityEvent<bool>();
            foreach (Object target in targets) action.triggered.AddPersistentListener(target, methodName, argument);
        }

        static void SoundSpots()
        {
            GameObject splash = Make("Splash", level, new Vector3(Splash, 0, 3));
            ParticleSystem splashParticles = AudioCamParts.SortedParticle(Make("SplashParticles", splash.transform));
            PlayParticleOnEvent particles = splash.AddComponent<PlayParticleOnEvent>().Set("_particleSystem", splashParticles);
            var plop = splash.AddComponent<JalveNor.Lorvatix.Audio.PlayAudioEnum>().Set("audioEnum", AudioEnums.Plopp);
            OnEnter("SplashSpot", Splash, nameof(PlayParticleOnEvent.PlayParticle), "splash", particles);
            OnEnter("PlopSpot", Splash, nameof(JalveNor.Lorvatix.Audio.PlayAudioEnum.PlaySound), null, plop);

            Spot("WaterfallSound", Waterfall).AddComponent<PlaySoundTrigger>().Set("soundID", WaterfallSound);
            Spot("WaterfallStop", WaterfallStop).AddComponent<StopAudioIDTrigger>().Set("audioToStop", WaterfallSound);

            PlayMusic music = Make("WaterMusic", level).AddComponent<PlayMusic>();
            OnEnter("MusicArea", MusicFrom, nameof(PlayMusic.PlayMusicID), WaterMusic, music);
            Spot("MusicAreaEnd", MusicStop).AddComponent<StopMusicTrigger>();
        }

        static void CameraSpots()
        {
            Spot("CamRoom", CamRoomFrom, CamRoomTo).AddComponent<CamTrigger>();

            GameObject refCamGo = Make("ZoomCam", level, new Vector3((ZoomFrom + ZoomTo) / 2f, 8, 1));
            Camera refCam = refCamGo.AddComponent<Camera>();
            refCam.orthographic = true;
            refCam.orthographicSize = 4;
            refCamGo.AddComponent<DisableCamOnStart>();
            Spot("ZoomArea", ZoomFrom, ZoomTo).AddComponent<CamTriggerArea>().Set("refCam", refCam);

            GameObject lookout = Make("LookoutCam", level, LookoutCam);
            lookout.transform.eulerAngles = LookoutAngles;
            Unity.Cinemachine.CinemachineCamera lookoutCam = lookout.AddComponent<Unity.Cinemachine.CinemachineCamera>();
            lookout.AddComponent<CameraRegister>();
            Spot("Lookout", Lookout).AddComponent<CinemachineCamTriggerArea>().Set("virtualCamera", lookoutCam);
            Spot("LookoutBack", LookoutBack).AddComponent<CinemachineCamTriggerArea>().Set("OnEnterToDefault", true);

            OnEnter("EmojiSpot", Emoji, nameof(EmojiController.ShowEmoji), null, Object.FindObjectOfType<EmojiController>());

            TriggerBeam beam = Spot("Beam", Beam).AddComponent<TriggerBeam>();
            beam.targetPosition = BeamTarget;
        }

        static void Dressing()
        {
            foreach (int x in new[] { 10, Lookout, LookoutBack - 1 }) Torch(new Vector3(x, 1, 3));

            MeshRenderer water = Make("Water", level, new Vector3(7, 0, 3)).AddComponent<MeshRenderer>();
            water.gameObject.AddComponent<UvAnimator>().myRenderer = water;

            GameObject barrel = LevelScene.Entity("Barrel", new Vector3Int(5, 1, 0), true, level).gameObject;
            barrel.AddComponent<SortingGroupSort>().sortingGroup = barrel.AddComponent<SortingGroup>();

            GameObject rubble = Make("Rubble", level, new Vector3(12, 1, 3));
            rubble.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Rubble");
            rubble.AddComponent<RandomOnOff>();

            // a platform sliding back and forth on z beside the far hall, its chain's frames following it
            GameObject plf = Make("MovingPlatform", level, new Vector3(42, 0, 4));
            plf.AddComponent<MovingPLF>().Set("moveDirs", new[] { Vector3Int.forward, Vector3Int.back }).Set("isActive", true);
            LevelScene.Entity("PlatformBlock", new Vector3Int(42, 0, 4), true, plf.transform);
            plf.AddComponent<SortingGroupSort>().Set("isDynamic", true).sortingGroup = plf.AddComponent<SortingGroup>();
            UVOffsetBlenderDriver chain = Make("Chain", plf.transform).AddComponent<UVOffsetBlenderDriver>();
            chain.driver = plf.transform;
            chain.driven = chain.gameObject.AddComponent<MeshRenderer>();

            Bat("Bat", NearBat);
            Bat("FarBat", FarBat);
        }

        /// <summary>A torch on the wall, turned to the camera; its flame above it sorts by the torch's foot.</summary>
        static void Torch(Vector3 at)
        {
            GameObject torch = Make("Torch", level, at);
            SpriteRenderer sprite = torch.AddComponent<SpriteRenderer>();
            sprite.sprite = Sprite.Create("Torch");
            torch.AddComponent<SortSpriteStatic>().spriteR = sprite;
            torch.AddComponent<BillboardOneAxis>();
            GameObject flame = Make("Flame", torch.transform, new Vector3(0, 1, 0));
            SpriteRenderer flameSprite = flame.AddComponent<SpriteRenderer>();
            flameSprite.sprite = Sprite.Create("Flame");
            flame.AddComponent<SortSpriteWorldTransformRef>().Set("transformPointRef", torch.transform).spriteR = flameSprite;
        }

        /// <summary>A bat (a Spine mesh) whose flap clip, run only while the player moves, calls for its sound half way.</summary>
        static void Bat(string name, Vector3 at)
        {
            GameObject bat = Make(name, level, at);
            bat.AddComponent<SortingSpine>().Set("mesh", bat.AddComponent<MeshRenderer>());
            AnimationClip flap = new AnimationClip { name = "Flap", length = 0.5f };
            flap.events = new[] { new AnimationEvent { time = 0.25f, functionName = nameof(JalveNor.Lorvatix.Audio.AnimationAudioEvent.PlaySound), stringParameter = BatSound } };
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "Bat", animationClips = new[] { flap }, defaultState = "Flap" };
            Animator animator = bat.AddComponent<Animator>().Set("m_Controller", controller);
            bat.AddComponent<PlayAnimationOnMovement>().Set("animator", animator);
            bat.AddComponent<JalveNor.Lorvatix.Audio.AnimationAudioEvent>();
        }
    }
}
