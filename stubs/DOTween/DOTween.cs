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

        /// <summary>Kills the tweens whose target or id is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            Tween[] found = DOTweenManager.Live.Where(t => ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)).ToArray();
            foreach (Tween t in found) t.Kill(complete);
            return found.Length;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = DOTweenManager.Live.ToArray();
            foreach (Tween t in all) t.Kill(complete);
            return all.Length;
        }

        /// <summary>True when a live tween has this target or id (and, with alsoCheckIfIsPlaying, plays).</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
            => DOTweenManager.Live.Any(t => (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)) && (!alsoCheckIfIsPlaying || t.IsPlaying()));

        public static int TotalActiveTweens() => DOTweenManager.Live.Count();
        public static int TotalPlayingTweens() => DOTweenManager.Live.Count(t => t.IsPlaying());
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
