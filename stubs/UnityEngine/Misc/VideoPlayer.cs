// Stand-in for UnityEngine.Video.VideoPlayer (Unity engine): no picture or sound; a played video runs on the
// simulated clock for `length` seconds (set by the host, default 5), then raises loopPointReached and stops
// (or starts over when isLooping). The host or a test can end it at once with Finish().
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [SerializeField] string m_Url = "";
        [SerializeField] bool m_IsLooping;
        [SerializeField] double m_Length = 5.0;
        bool pausedState;
        double currentTime;

        public event EventHandler loopPointReached;

        static readonly List<VideoPlayer> running = new List<VideoPlayer>();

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
            foreach (VideoPlayer v in running.ToArray())
            {
                if (!v) { running.RemoveAll(x => ReferenceEquals(x, v)); continue; }
                if (v.pausedState || !v.isActiveAndEnabled) continue;
                v.currentTime += Time.deltaTime;
                if (v.currentTime >= v.m_Length - 1e-5) v.Finish();
            }
        }

        /// <summary>The video's length in seconds (host-settable; default 5).</summary>
        public double length { get => m_Length; set => m_Length = value; }
        // Playing means being on the clock's list (so a copy made by Instantiate starts stopped).
        bool playing => running.Exists(x => ReferenceEquals(x, this));

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            pausedState = false;
            if (!running.Exists(x => ReferenceEquals(x, this))) running.Add(this);
        }
        public void Pause() { if (playing) pausedState = true; }
        public void Stop()
        {
            pausedState = false;
            currentTime = 0;
            running.RemoveAll(x => ReferenceEquals(x, this));
        }

        /// <summary>Host/test API: the video reaches its end now: loopPointReached is raised, then it stops (or starts over when looping).</summary>
        public void Finish()
        {
            if (m_IsLooping) currentTime = 0;
            else Stop();
            loopPointReached?.Invoke(this);
        }
    }
}
