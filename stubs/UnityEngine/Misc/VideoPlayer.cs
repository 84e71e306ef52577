// Stand-in for UnityEngine.Video.VideoPlayer (Unity engine): no picture or sound; a played video runs on the
// simulated clock for `length` seconds (set by the host, default 5), then raises loopPointReached and stops
// (or starts over when isLooping). The host or a test can end it at once with Finish().
using System;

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

        static readonly PlayClock<VideoPlayer> running = new PlayClock<VideoPlayer>(Advance);

        static void Advance(VideoPlayer v)
        {
            if (v.pausedState || !v.isActiveAndEnabled) return;
            v.currentTime += Time.deltaTime;
            if (v.currentTime >= v.m_Length - 1e-5) v.Finish();
        }

        /// <summary>The video's length in seconds (host-settable; default 5).</summary>
        public double length { get => m_Length; set => m_Length = value; }
        // Playing means being on the clock's list (so a copy made by Instantiate starts stopped).
        bool playing => running.Contains(this);

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            pausedState = false;
            running.Add(this);
        }
        public void Pause() { if (playing) pausedState = true; }
        public void Stop()
        {
            pausedState = false;
            currentTime = 0;
            running.Remove(this);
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
