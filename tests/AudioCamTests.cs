// Tests of music, sounds, the camera and the visual helpers, through the host's scenes (mostly the Cave
// level, whose spots lie along the hall to the right of the start) and its typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AudioCamTests : EngineTest
    {
        /// <summary>
        /// Runs the host program on the typed commands, one per line, in the given scene and
        /// returns all it wrote; an empty string only loads the scene, which the test's later calls
        /// then work on.
        /// </summary>
        static string Play(string commands, string scene = AudioCamArea.Cave)
        {
            var output = new StringWriter();
            Program.Run(new StringReader(commands), output, scene);
            return output.ToString();
        }

        /// <summary>
        /// Counts the world's finished steps, but only once Load has subscribed; after a bare Play
        /// the count never rises, so Step would time out.
        /// </summary>
        int worldSteps;

        /// <summary>Loads the scene through the host and counts the world's steps.</summary>
        void Load(string scene = AudioCamArea.Cave)
        {
            Play("", scene);
            GameEventManager.instance.OnWorldFinished += () => worldSteps++;
        }

        /// <summary>One move and the world step it starts.</summary>
        void Step(string move)
        {
            // The count is taken before the move so that the wait ends only on a step after this
            // move; RunUntil stops at its bound of 600 and the assert then fails.
            int before = worldSteps;
            Controls.Apply(move, "");
            Assert.True(Engine.RunUntil(() => worldSteps > before, 600), "the world did not step");
        }

        /// <summary>Moves right until the player stands on toX, then lets the last step settle.</summary>
        void WalkTo(int toX)
        {
            while (PlayerX < toX) Step("right");
            // Only moves right: a target at or left of the player makes no move and just runs the
            // five frames.
            Engine.Frames(5);
        }
        static Vector3 Cam => Camera.main.transform.position;
        static int PlayerX => MapManager.instance.GetCurrentPlayerPos().x;
        static bool Playing(string id) => AudioController.IsPlaying(id);
        /// <summary>
        /// Counts every recorded start of the id, so a value of 1 shows the sound or track began
        /// once, however many tiles or scenes followed.
        /// </summary>
        static int Plays(string id) => AudioController.Played.Count(a => a.AudioID == id);
        /// <summary>The camera's x when the player at x has just left the dead zone to the right.</summary>
        static float FollowX(int x) => x - 0.7f * 6 * Camera.main.aspect;
        /// <summary>
        /// Searches inactive objects too and takes the first with that name; First throws when none
        /// matches.
        /// </summary>
        static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);

        /// <summary>One move typed while the world waits, then the frames until the player stands on toX (the values of each frame on the way).</summary>
        static List<T> StepWatching<T>(string move, int toX, Func<T> watch, int extraFrames = 0)
        {
            var seen = new List<T>();
            Controls.Apply(move, "");
            // Unlike Step, this waits for no world step: it records the watched value after every
            // frame until the player stands on toX or 600 frames pass, so a player that never
            // arrives fails nothing here, only the asserts on the list.
            for (int i = 0; i < 600 && PlayerX != toX; i++) { Engine.Frame(); seen.Add(watch()); }
            // The extra frames let effects that outlast the move finish; the last value in the
            // list is the one after all of them.
            for (int i = 0; i < extraFrames; i++) { Engine.Frame(); seen.Add(watch()); }
            return seen;
        }

        // ---- music ----

        [Fact]
        public void TheLevelMusicPlaysOnLoadTurnsToCombatMusicInAFightAndIsHalvedWhilePaused()
        {
            Load();
            Assert.True(Playing(AudioCamArea.CaveMusic));
            UnityEngine.Audio.AudioMixer mixer = UnityEngine.Object.FindObjectOfType<MusciController>().masterMixer;
            Input.Press("space");                                 // the beat snapshot while a key is held
            Engine.Frame();
            // The snapshot turns to BeatOn on the first frame after the press and back to BeatOff
            // two frames later.
            Assert.Equal("BeatOn", mixer.currentSnapshot.name);
            Engine.Frames(2);
            Assert.Equal("BeatOff", mixer.currentSnapshot.name);
            // Pause toggles: the first halves the Music category to 0.5, the second brings it back
            // to 1.
            Controls.Apply("pause", "");
            Engine.Frames(2);
            Assert.Equal(0.5f, AudioController.GetCategoryVolume("Music"));
            Controls.Apply("pause", "");
            Engine.Frames(2);
            Assert.Equal(1f, AudioController.GetCategoryVolume("Music"));

            // A fight swaps the level music for CombatTheme; its end brings the level music back
            // and plays Won as well.
            GameEventManager.instance.CombatStart();
            Assert.True(Playing("CombatTheme"));
            Assert.False(Playing(AudioCamArea.CaveMusic));
            GameEventManager.instance.CombatEnd();
            Assert.True(Playing(AudioCamArea.CaveMusic));
            Assert.True(Playing("Won"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheMusicAreaStartsItsTrackOnEnteringAndFadesItOutOnLeaving()
        {
            Load();
            WalkTo(AudioCamArea.MusicFrom);
            // Reaching MusicFrom replaces the cave music with the water track.
            Assert.True(Playing(AudioCamArea.WaterMusic));
            Assert.False(Playing(AudioCamArea.CaveMusic));
            WalkTo(AudioCamArea.MusicStop);
            // One play, however many tiles lie between MusicFrom and MusicStop: the track is not
            // restarted on each tile.
            Assert.Equal(1, Plays(AudioCamArea.WaterMusic));
            // The track has to be silent within 2.1 seconds of leaving, the time the test allows
            // the fade-out.
            Engine.RunSeconds(2.1f);
            Assert.False(Playing(AudioCamArea.WaterMusic));
        }

        [Fact]
        public void TheMenuMusicCarriesOnIntoLevelSelectTheIntroFadesItAndTheFinishScreenHasItsOwn()
        {
            Play("wait 1\n", Assets.StartMenu);
            // Level select is loaded directly; the menu track must still be playing with a single
            // start, so it carried over instead of restarting.
            Engine.LoadSceneNow(Assets.LevelSelect);
            Engine.Frames(3);
            Assert.True(Playing(AudioCamParts.MenuMusic));
            Assert.Equal(1, Plays(AudioCamParts.MenuMusic));
            Engine.LoadSceneNow(Assets.Intro);
            // The intro has to fade the menu music out within 2.1 seconds.
            Engine.RunSeconds(2.1f);
            Assert.False(Playing(AudioCamParts.MenuMusic));
            Engine.LoadSceneNow(Assets.FinishScreen);
            Engine.Frames(2);
            Assert.True(Playing(Scenes.FinishMusic));
        }

        // ---- sounds ----

        [Fact]
        public void AMenuButtonSoundsOnHoverAndClickAndADisabledOneOnlyOnClick()
        {
            // The transcript holds a "sound" line for each sound, so it shows both the hover and
            // the click on Settings.
            string shown = Play("click Settings\nlook\n", Assets.StartMenu);
            Assert.Contains("sound ButtonHover", shown);
            Assert.Contains("sound ButtonClick", shown);

            Button quit = Find<Button>("Quit");
            // With Quit disabled, submitting it through the selection makes no click sound, while
            // a pointer click on it still adds one.
            quit.interactable = false;
            int clicks = Plays("ButtonClick");
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(quit.gameObject);
            UnityEngine.EventSystems.EventSystem.current.Submit();
            Assert.Equal(clicks, Plays("ButtonClick"));
            UnityEngine.EventSystems.EventSystem.current.Click(quit.gameObject);
            Assert.Equal(clicks + 1, Plays("ButtonClick"));
        }

        [Fact]
        public void TheSplashPlaysItsSoundAndParticlesAndTheWaterfallSoundsOnceUntilTheNextTileStopsIt()
        {
            Load();
            WalkTo(AudioCamArea.Splash);
            Assert.True(Playing("Plopp"));
            // The splash's particle system sits under the PlayParticleOnEvent object named Splash
            // and must be playing right after the step.
            Assert.True(Find<PlayParticleOnEvent>("Splash").GetComponentInChildren<ParticleSystem>().isPlaying);
            WalkTo(AudioCamArea.Waterfall);
            Assert.True(Playing(AudioCamArea.WaterfallSound));
            WalkTo(AudioCamArea.WaterfallStop);
            Assert.False(Playing(AudioCamArea.WaterfallSound));
            // Stepping back and forth near the stop must not start the waterfall sound again: it
            // stays at one play.
            Step("left");
            Step("left");
            Step("right");
            Assert.Equal(1, Plays(AudioCamArea.WaterfallSound));
        }

        [Fact]
        public void TheBatsFlapWhileThePlayerMovesAndOnlyTheOneNearTheCameraIsHeard()
        {
            Load();
            // Idle for a second, the bat's animator is held at speed 0.
            Engine.RunSeconds(1);
            Assert.Equal(0f, Find<Animator>("Bat").speed);
            int flaps = Plays(AudioCamArea.BatSound);
            Step("right");
            // One move sets it to 1, and a second of flapping brings exactly one more bat sound.
            Assert.Equal(1f, Find<Animator>("Bat").speed);
            Engine.RunSeconds(1);
            Assert.Equal(flaps + 1, Plays(AudioCamArea.BatSound));
            // The positions of every bat sound: the near bat's is among them, the far bat's never
            // is.
            List<Vector3?> at = AudioController.Played.Where(a => a.AudioID == AudioCamArea.BatSound).Select(a => a.Position).ToList();
            Assert.Contains(AudioCamArea.NearBat, at);
            Assert.DoesNotContain(AudioCamArea.FarBat, at);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APickupAndADrinksEffectPlayTheirSounds()
        {
            // the bomb from the shelf, thrown up: it steps, bounces and explodes
            Play("down\nright\nright\nright\ndown\nup\naim up\nconfirm\n", "DrinkLab");
            Assert.Equal(1, Plays("ITEM_COLLECT"));
            Assert.Equal(1, Plays("CoinCollect"));
            Assert.Equal(1, Plays("ToolBombStep"));
            Assert.Equal(1, Plays("BombExplode"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEnemysStepsAndItsStrikeOnThePlayerPlayTheirSounds()
        {
            // the grunt slides up beside the player and strikes; the nest and its crawlers hop
            Play("right\nup\ndown\n", Arena.Scene);
            // The grunt's strike leaves the player with 3 health and one Punch sound; the slide
            // and hop sounds only need to occur.
            Assert.Equal(3, MapManager.instance.GetPlayer().GetComponent<PlayerStats>().GetHealth());
            Assert.Equal(1, Plays(AudioEnums.Punch.ToString()));
            Assert.True(Plays(AudioEnums.EnemySlideMove.ToString()) > 0);
            Assert.True(Plays(AudioEnums.EnemyHopp.ToString()) > 0);
            Assert.All(AudioController.Played.Where(a => a.AudioID.StartsWith("Enemy")), a => Assert.Null(a.Position));    // heard in 2D
        }

        // ---- camera ----

        [Fact]
        public void TheCameraStaysWhileThePlayerIsInTheMiddleOfTheScreenAndFollowsItBeyond()
        {
            Play("right\n", "Level1");
            // After one move in Level1 the player is still inside the dead zone, so the camera
            // keeps its start at (4.5, 10, 1).
            Assert.True(Vector3.Distance(new Vector3(4.5f, 10, 1), Cam) < 0.001f);
            Load();
            WalkTo(16);
            // Two seconds let the camera settle before its x is compared with FollowX(16) to two
            // decimals; y stays at 10.
            Engine.RunSeconds(2);
            Assert.Equal(FollowX(16), Cam.x, 2);
            Assert.Equal(10f, Cam.y, 2);
        }

        [Fact]
        public void CameraAreasFixTheCameraTakeAReferenceViewAndSwitchToTheirOwnAnEmojiPopsUpAndAfterTheBeamTheCameraCuts()
        {
            Load();
            WalkTo(AudioCamArea.CamRoomFrom);
            // Inside the camera room the camera is fixed at (19, 5, 1); one tile past its end it
            // follows again, checked to one decimal.
            Assert.Equal(new Vector3(19, 5, 1), Cam);
            WalkTo(AudioCamArea.CamRoomTo + 1);
            Assert.Equal(FollowX(AudioCamArea.CamRoomTo + 1), Cam.x, 1);

            WalkTo(AudioCamArea.ZoomFrom);
            // The zoom area sets the position and orthographic size 4 while its reference camera
            // ZoomCam stays disabled; leaving restores size 6.
            Assert.Equal(new Vector3(22.5f, 8, 1), Cam);
            Assert.Equal(4f, Camera.main.orthographicSize);
            Assert.False(Find<Camera>("ZoomCam").enabled);
            WalkTo(AudioCamArea.ZoomTo + 1);
            Assert.Equal(6f, Camera.main.orthographicSize);

            WalkTo(AudioCamArea.Lookout);
            Assert.Equal(AudioCamArea.LookoutCam, Cam);
            // At the lookout every BillboardOneAxis turns to 20 degrees about y; back in the hall
            // they return to 0, which eulerAngles may report as just under 360, hence the
            // two-sided check.
            Assert.All(UnityEngine.Object.FindObjectsOfType<BillboardOneAxis>(), b => Assert.Equal(20f, b.transform.eulerAngles.y, 2));
            WalkTo(AudioCamArea.LookoutBack);
            Assert.Equal(10f, Cam.y, 2);
            Assert.All(UnityEngine.Object.FindObjectsOfType<BillboardOneAxis>(), b => Assert.True(b.transform.eulerAngles.y < 0.01f || b.transform.eulerAngles.y > 359.99f));

            Transform emoji = Find<Image>("Emoji").transform;
            // The emoji is watched through the step and 60 frames more: its scale has to reach
            // about 1 and end at 0.
            List<float> scales = StepWatching("right", AudioCamArea.Emoji, () => emoji.localScale.x, 60);
            Assert.Contains(scales, s => s >= 0.99f);
            Assert.Equal(0f, scales.Last());

            // From one tile before the beam a single step right carries the player to
            // BeamTarget.x; one more frame is watched after arrival.
            WalkTo(AudioCamArea.Beam - 1);
            List<float> xs = StepWatching("right", AudioCamArea.BeamTarget.x, () => Cam.x, 1);
            Assert.Equal(FollowX(AudioCamArea.BeamTarget.x), xs.Last(), 2);      // at once, where a glide would take half a second
            Assert.Empty(Engine.Exceptions);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AHitShakesTheCameraUnlessTheSettingIsOff(bool shake)
        {
            // the Ring from the start hits the walker next to the player
            Play("down\nleft\ndown\nup\nright\nup\naim up\n", "DrinkLab");
            // The setting is changed after the scene loads and before the hit lands.
            Find<Toggle>("CamShake").isOn = shake;
            Vector3 rest = Cam;
            List<Vector3> seen = new List<Vector3>();
            Controls.Apply("confirm", "");
            // Forty frames cover the hit and any shake; the camera must stray more than 0.05 only
            // with shake on, and end exactly at rest either way.
            for (int i = 0; i < 40; i++) { Engine.Frame(); seen.Add(Cam); }
            // The walker's health one lower shows the ring hit.
            Assert.Equal(DrinkLab.WalkerHealth - 1, Find<DamageHandlerEnemy>("Walker1").GetHealth());
            Assert.Equal(shake, seen.Any(p => Vector3.Distance(p, rest) > 0.05f));
            Assert.Equal(rest, seen.Last());
        }

        [Fact]
        public void AFallFlashesTheScreenAndTheRewindTintsItForASecond()
        {
            Play("right\n", "Level1");
            PostProcessVolume volume = UnityEngine.Object.FindObjectOfType<PostProcessVolume>();
            volume.profile.TryGetSettings(out ColorGrading grading);
            Image flash = Find<Image>("Flash");
            // Each frame records the flash's alpha (0 while the image is disabled) and whether
            // colour grading is on; the watch ends when the player is back on PlayerStart.x, then
            // runs 100 frames more.
            var seen = StepWatching("right", LevelScene.PlayerStart.x, () => (flash.enabled ? flash.color.a : 0f, grading.active), 100);
            Assert.Contains(seen, s => s.Item1 > 0.9f);
            Assert.Contains(seen, s => s.Item2);
            // A little over a second later the tint is off and the flash fully transparent.
            Engine.RunSeconds(1.1f);
            Assert.False(grading.active);
            Assert.Equal(0f, flash.color.a);
        }

        // ---- visuals ----

        [Fact]
        public void SpritesSortByWhereTheyStandAndMovingOnesResort()
        {
            // a tenth of z weighs as much as a whole unit of y: the order is z * -100 + y * 10
            static int PlayerOrder() => MapManager.instance.GetPlayer().transform.Find("Sprite").GetComponent<SpriteRenderer>().sortingOrder;
            Load("Level1");
            // Worked: -100 + 10 is z = 1 and y = 1; after one step up the order is -200 + 10, so z
            // = 2 with y unchanged.
            Assert.Equal(-100 + 10, PlayerOrder());
            Step("up");
            Engine.Frames(20);
            Assert.Equal(-200 + 10, PlayerOrder());

            Load();
            WalkTo(2);
            SpriteRenderer torch = Find<SpriteRenderer>("Torch"), flame = Find<SpriteRenderer>("Flame");
            // -300 + 10 is the torch's foot at z = 3 and y = 1.
            Assert.Equal(-300 + 10, torch.sortingOrder);
            Assert.Equal(torch.sortingOrder, flame.sortingOrder);    // sorted by the torch's foot, not by its own height
            // The barrel's group at 10 is z = 0 and y = 1; the moving platform at z = 5 gives 5 *
            // -100 = -500, with no y part.
            Assert.Equal(10, Find<SortingGroup>("Barrel").sortingOrder);
            SortingGroup platform = Find<SortingGroup>("MovingPlatform");
            Assert.Equal(5f, platform.transform.position.z);
            Assert.Equal(-500, platform.sortingOrder);
        }

        [Fact]
        public void UvFramesRunWithTimeAndWithTheirDriver()
        {
            Load();
            Material water = Find<MeshRenderer>("Water").material;
            var offsets = new List<Vector2>();
            for (int i = 0; i < 30; i++) { Engine.Frame(); offsets.Add(water.GetTextureOffset("_BaseMap")); }
            // Over 30 frames the water's offset takes exactly three values, x 0, 0.25 and 0.5 with
            // y 0; Distinct and OrderBy turn the frames into that sorted sequence before the
            // compare.
            Assert.Equal(new[] { Vector2.zero, new Vector2(0.25f, 0), new Vector2(0.5f, 0) }, offsets.Distinct().OrderBy(o => o.x));

            WalkTo(2);
            Transform platform = Find<MovingPLF>("MovingPlatform").transform;
            // Worked: a platform at local z 0.57 gives frame 5, so x = 5 % 4 / 4 = 0.25 and y = (5
            // - 1) / 4 / 4 = 0.25, steps of a quarter on both axes.
            float frame = Mathf.Floor(platform.localPosition.z * 10);
            Assert.Equal(new Vector2(frame % 4 / 4, (frame - frame % 4) / 4 / 4), Find<MeshRenderer>("Chain").material.GetTextureOffset("_BaseMap"));
        }

        [Fact]
        public void PanelsSlideAndPopInWithTheirTweens()
        {
            Load("Level1");
            RectTransform panel = (RectTransform)Find<TweenInOut>("ControlsPanel").transform;
            // While paused, the controls panel sits at x -1500 and its key text is not shown;
            // pressing Controls slides it to zero within 0.6 seconds and the text appears.
            Controls.Apply("pause", "");
            Engine.Frames(2);
            Assert.DoesNotContain(Look.Lines(), l => l.StartsWith("text ControlsKeys"));
            Assert.Equal(new Vector2(-1500, 0), panel.anchoredPosition);
            Find<Button>("Controls").Press();
            Engine.RunSeconds(0.6f);
            Assert.Equal(Vector2.zero, panel.anchoredPosition);
            Assert.Contains(Look.Lines(), l => l.StartsWith("text ControlsKeys"));

            Play("", Assets.StartMenu);
            Transform controls = Find<RectTransform>("ControlsPanel");
            // In the start menu the panel is activated at once and scales to one within 0.6
            // seconds; Back deactivates it at once, with no time run.
            Find<Button>("Controls").Press();
            Assert.True(controls.gameObject.activeSelf);
            Engine.RunSeconds(0.6f);
            Assert.Equal(Vector3.one, controls.localScale);
            Find<Button>("Back").Press();
            Assert.False(controls.gameObject.activeSelf);
        }
    }
}
