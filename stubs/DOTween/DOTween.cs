// Stand-in for DG.Tweening.DOTween (DOTween): the static entry (Sequence, Kill, KillAll, defaults) and the
// manager that advances every playing top-level tween once a frame on the engine's clock (after Update and
// coroutines), kills tweens whose target was destroyed, and forgets all tweens when the engine resets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static bool defaultAutoKill = true;
        public static Ease defaultEaseType = Ease.OutQuad;

        public static Sequence Sequence() => new Sequence();
    }

    internal static class DOTweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

#pragma warning disable CA2255 // the frame hook must be in place before any tween exists
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            Engine.Updated += Update;
            Engine.Resetting += Clear;
        }

        internal static IEnumerable<Tween> Live => tweens.Where(t => t.active);
        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Clear()
        {
            foreach (Tween t in tweens.ToArray()) { t.active = false; t.playing = false; }
            tweens.Clear();
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                if (t.TargetGone()) { t.KillNow(); continue; }
                if (!t.playing || t.complete) continue;
                t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }
}
