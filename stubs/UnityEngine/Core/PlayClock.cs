// Part of the Unity engine stand-in: the stand-ins that play for a time (videos, timelines, particle systems)
// keep their playing instances here; each is advanced by the simulated clock after every frame's Update, and
// dropped once destroyed or when the engine resets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class PlayClock<T> where T : Object
    {
        readonly List<T> running = new List<T>();
        readonly Action<T> advance;

        internal PlayClock(Action<T> advance)
        {
            this.advance = advance;
            Engine.Updated += Tick;
            Engine.Resetting += running.Clear;
        }

        // By reference: a destroyed Object equals null, and each instance is one entry.
        internal bool Contains(T item) => running.Exists(x => ReferenceEquals(x, item));
        internal void Add(T item) { if (!Contains(item)) running.Add(item); }
        internal void Remove(T item) => running.RemoveAll(x => ReferenceEquals(x, item));

        void Tick()
        {
            foreach (T item in running.ToArray())
            {
                if (!item) Remove(item);
                else advance(item);
            }
        }
    }
}
