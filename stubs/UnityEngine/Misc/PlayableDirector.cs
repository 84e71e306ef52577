// Stand-in for UnityEngine.Playables.PlayableDirector (Unity Timeline): no timeline is evaluated; a played director
// runs on the simulated clock for `duration` seconds (set by the host, which stands in for the timeline asset),
// then stops and raises `stopped`.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableAsset : ScriptableObject
    {
        /// <summary>The asset's length in seconds (host-settable).</summary>
        public virtual double duration { get; set; } = 5.0;
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField] PlayableAsset m_Asset;
        [SerializeField] double m_Duration = 5.0;
        [SerializeField] bool m_DurationSet;
        PlayState playState = PlayState.Paused;
        double currentTime;

        public event Action<PlayableDirector> played, paused, stopped;

        static readonly List<PlayableDirector> running = new List<PlayableDirector>();

#pragma warning disable CA2255 // the stand-in hooks itself onto the engine clock when the assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void InitClock()
        {
            Engine.Updated += Tick;
            Engine.Resetting += running.Clear;
        }

        static void Tick()
        {
            foreach (PlayableDirector d in running.ToArray())
            {
                if (!d) { running.RemoveAll(x => ReferenceEquals(x, d)); continue; }
                if (d.playState != PlayState.Playing || !d.isActiveAndEnabled) continue;
                d.currentTime += Time.deltaTime;
                if (d.currentTime >= d.duration - 1e-5) d.Stop();
            }
        }

        /// <summary>The length in seconds: the one the host set, else the asset's, else 5 s.</summary>
        public double duration
        {
            get => m_DurationSet || !m_Asset ? m_Duration : m_Asset.duration;
            set { m_Duration = value; m_DurationSet = true; }
        }
        // Started means being on the clock's list (so a copy made by Instantiate starts stopped).
        bool started => running.Exists(x => ReferenceEquals(x, this));

        public void Play()
        {
            if (!started) { currentTime = 0; running.Add(this); }
            playState = PlayState.Playing;
            played?.Invoke(this);
        }
        public void Pause()
        {
            if (!started) return;
            playState = PlayState.Paused;
            paused?.Invoke(this);
        }
        public void Resume()
        {
            if (!started) { Play(); return; }
            playState = PlayState.Playing;
            played?.Invoke(this);
        }
        public void Stop()
        {
            bool was = started;
            running.RemoveAll(x => ReferenceEquals(x, this));
            playState = PlayState.Paused;
            currentTime = 0;
            if (was) stopped?.Invoke(this);
        }
    }
}
