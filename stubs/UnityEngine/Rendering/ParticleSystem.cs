// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles are drawn; it holds its main settings
// and its playing state on the simulated clock: a system that does not loop stops by itself `main.duration`
// seconds after Play.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        bool paused;
        float time;

        static readonly List<ParticleSystem> running = new List<ParticleSystem>();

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
            foreach (ParticleSystem ps in running.ToArray())
            {
                if (!ps) { running.RemoveAll(x => ReferenceEquals(x, ps)); continue; }
                if (ps.paused || !ps.gameObject.activeInHierarchy) continue;
                ps.time += Time.deltaTime;
                if (!ps.m_Loop && ps.time >= ps.m_Duration - 1e-5f) running.RemoveAll(x => ReferenceEquals(x, ps));
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.m_Duration; set => system.m_Duration = value; }
        }

        public MainModule main => new MainModule(this);

        // Playing means being on the clock's list (so a copy made by Instantiate starts stopped).
        bool playing => running.Exists(x => ReferenceEquals(x, this));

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
            foreach (ParticleSystem ps in Systems(withChildren)) { running.RemoveAll(x => ReferenceEquals(x, ps)); ps.paused = false; ps.time = 0; }
        }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) if (ps.playing) ps.paused = true;
        }
    }
}
