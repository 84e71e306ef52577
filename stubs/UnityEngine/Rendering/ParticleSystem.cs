// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles are drawn; it holds its main settings
// and its playing state on the simulated clock: a system that does not loop stops by itself `main.duration`
// seconds after Play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        bool paused;
        float time;

        static readonly PlayClock<ParticleSystem> running = new PlayClock<ParticleSystem>(Advance);

        static void Advance(ParticleSystem ps)
        {
            if (ps.paused || !ps.gameObject.activeInHierarchy) return;
            ps.time += Time.deltaTime;
            if (!ps.m_Loop && ps.time >= ps.m_Duration - 1e-5f) running.Remove(ps);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.m_Duration; set => system.m_Duration = value; }
        }

        public MainModule main => new MainModule(this);

        // Playing means being on the clock's list (so a copy made by Instantiate starts stopped).
        bool playing => running.Contains(this);
        public bool isPlaying => playing && !paused;

        IEnumerable<ParticleSystem> Systems(bool withChildren)
            => withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.playing) { ps.time = 0; running.Add(ps); }
                ps.paused = false;
            }
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) { running.Remove(ps); ps.paused = false; ps.time = 0; }
        }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) if (ps.playing) ps.paused = true;
        }
    }
}
