// Stand-in for UnityEngine.Playables.PlayableDirector (Unity Timeline): no timeline is evaluated; a played director
// runs on the simulated clock for `duration` seconds (set by the host, which stands in for the timeline asset),
// then stops and raises `stopped`.
using System;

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

        static readonly PlayClock<PlayableDirector> running = new PlayClock<PlayableDirector>(Advance);

        static void Advance(PlayableDirector d)
        {
            if (d.playState != PlayState.Playing || !d.isActiveAndEnabled) return;
            d.currentTime += Time.deltaTime;
            if (d.currentTime >= d.duration - 1e-5) d.Stop();
        }

        /// <summary>The length in seconds: the one the host set, else the asset's, else 5 s.</summary>
        public double duration
        {
            get => m_DurationSet || !m_Asset ? m_Duration : m_Asset.duration;
            set { m_Duration = value; m_DurationSet = true; }
        }
        // Started means being on the clock's list (so a copy made by Instantiate starts stopped).
        bool started => running.Contains(this);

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
            running.Remove(this);
            playState = PlayState.Paused;
            currentTime = 0;
            if (was) stopped?.Invoke(this);
        }
    }
}
