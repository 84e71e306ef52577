// Stand-in for ClockStone's Audio Toolkit: the static AudioController calls the game makes. No sound: it keeps
// what was played (AudioController.Played), what is playing, the current music and the category volumes.
// A one-shot counts as playing for OneShotSeconds (1 s) on the unscaled simulated clock unless stopped; music
// plays until stopped (StopMusic(fade) lets it play out the fade).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ClockStone
{
    // The package's namespace; AudioController itself is global, as in the package. One game file names it.
    internal static class ClockStoneNamespace { }
}

public static class AudioController
{
    /// <summary>One call of Play or PlayMusic.</summary>
    public sealed class PlayedAudio
    {
        public string AudioID { get; internal set; }
        public bool IsMusic { get; internal set; }
        /// <summary>Time.unscaledTime when it was played.</summary>
        public float Time { get; internal set; }
        /// <summary>The world position passed to Play, or the parent's position.</summary>
        public Vector3? Position { get; internal set; }
        public Transform Parent { get; internal set; }
        /// <summary>When it stops counting as playing (PositiveInfinity for music not yet stopped).</summary>
        public float EndTime { get; internal set; }
        public bool IsPlaying => UnityEngine.Time.unscaledTime < EndTime - 1e-5f;
        public override string ToString() => (IsMusic ? "music " : "") + AudioID + " @" + Time.ToString("0.00");
    }

    public const float OneShotSeconds = 1f;

    static readonly List<PlayedAudio> played = new List<PlayedAudio>();
    static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
    static PlayedAudio music;

    /// <summary>Every Play and PlayMusic call since the last reset, oldest first.</summary>
    public static IReadOnlyList<PlayedAudio> Played => played;

    static AudioController() { Engine.Resetting += Clear; }

    public static void Clear()
    {
        played.Clear();
        categoryVolumes.Clear();
        music = null;
    }

    public static void Play(string audioID) => Add(audioID, false, null, null);
    public static void Play(string audioID, Vector3 worldPosition) => Add(audioID, false, worldPosition, null);
    public static void Play(string audioID, Vector3 worldPosition, Transform parentObj) => Add(audioID, false, worldPosition, parentObj);
    public static void Play(string audioID, Transform parentObj) => Add(audioID, false, parentObj != null ? parentObj.position : (Vector3?)null, parentObj);

    /// <summary>Starts the music, ending the music that played before.</summary>
    public static void PlayMusic(string audioID)
    {
        if (music != null && music.IsPlaying) music.EndTime = UnityEngine.Time.unscaledTime;
        music = Add(audioID, true, null, null);
    }

    public static void StopMusic(float fadeOut)
    {
        if (music == null || !music.IsPlaying) return;
        music.EndTime = Math.Min(music.EndTime, UnityEngine.Time.unscaledTime + Math.Max(0f, fadeOut));
    }

    /// <summary>Stops every playing instance of the ID.</summary>
    public static void Stop(string audioID) => Stop(audioID, 0f);
    public static void Stop(string audioID, float fadeOut)
    {
        float end = UnityEngine.Time.unscaledTime + Math.Max(0f, fadeOut);
        foreach (PlayedAudio p in played.Where(p => p.AudioID == audioID && p.IsPlaying)) p.EndTime = Math.Min(p.EndTime, end);
    }

    public static bool IsPlaying(string audioID) => played.Any(p => p.AudioID == audioID && p.IsPlaying);

    public static void SetCategoryVolume(string name, float volume) => categoryVolumes[name] = volume;
    /// <summary>1 for a category whose volume was never set.</summary>
    public static float GetCategoryVolume(string name) => categoryVolumes.TryGetValue(name, out float v) ? v : 1f;

    static PlayedAudio Add(string audioID, bool isMusic, Vector3? position, Transform parent)
    {
        float now = UnityEngine.Time.unscaledTime;
        var p = new PlayedAudio
        {
            AudioID = audioID, IsMusic = isMusic, Time = now, Position = position, Parent = parent,
            EndTime = isMusic ? float.PositiveInfinity : now + OneShotSeconds,
        };
        played.Add(p);
        return p;
    }
}
