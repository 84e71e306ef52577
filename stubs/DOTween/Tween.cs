// Stand-in for DG.Tweening (DOTween): Tween, Tweener and Sequence. A tween keeps its own time since it
// was played (delay included) and renders its value from that time; DOTweenManager advances the
// top-level tweens on the engine's frame clock, and a Sequence drives its children from its own time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        const float Eps = 1e-5f;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = DOTween.defaultEaseType;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool unscaled;
        internal bool relative;
        internal object id;
        internal object target;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;
        internal float time;          // time since play start, delay included
        internal int completedLoops;
        internal Sequence parent;

        internal TweenCallback onComplete, onStart, onUpdate, onKill, onStepComplete;

        internal Tween() { DOTweenManager.Add(this); }

        /// <summary>Loops as they count here: a nested tween with infinite loops plays once.</summary>
        int EffectiveLoops => loops < 0 && parent != null ? 1 : loops;
        /// <summary>Length in a Sequence's timeline: delay plus all loops.</summary>
        internal float Span => delay + duration * Math.Max(1, EffectiveLoops);
        internal float FullDuration => EffectiveLoops < 0 ? float.PositiveInfinity : delay + duration * Math.Max(1, EffectiveLoops);

        public void Kill(bool complete = false)
        {
            // Kill, Complete, Restart and Rewind on a tween nested in a Sequence silently do
            // nothing here. DOTween refuses these calls too, but logs a warning about the nested
            // tween.
            if (!active || parent != null) return;
            if (complete && !this.complete)
            {
                Complete();
                if (!active) return;
            }
            KillNow();
        }

        internal void KillNow()
        {
            if (!active) return;
            active = false;
            playing = false;
            DOTweenManager.Remove(this);
            if (this is Sequence s) foreach (Tween child in s.Children) child.KillNested();
            Fire(onKill);
        }

        void KillNested()
        {
            active = false;
            playing = false;
            if (this is Sequence s) foreach (Tween child in s.Children) child.KillNested();
        }

        public void Complete()
        {
            if (!active || parent != null || EffectiveLoops < 0) return;
            Goto(FullDuration, true);
        }

        public void Restart(bool includeDelay = true)
        {
            if (!active || parent != null) return;
            Rewind(includeDelay);
            playing = true;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!active || parent != null) return;
            if (started) Render(0, 0f, false);
            OnRewind();
            time = includeDelay ? 0 : delay;
            complete = false;
            completedLoops = 0;
            playing = false;
        }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;
            readonly Func<Tween, bool> waiting;
            public WaitForTween(Tween tween, Func<Tween, bool> waiting) { this.tween = tween; this.waiting = waiting; }
            public override bool keepWaiting => tween != null && waiting(tween);
        }

        // ---- the clock ----
        internal void Advance(float dt)
        {
            if (!active || !playing || complete) return;
            Goto(time + dt, true);
        }

        /// <summary>Puts the tween at absolute time t (delay included) and renders it.</summary>
        internal void Goto(float t, bool fire)
        {
            time = t;
            if (t < delay - Eps)
            {
                if (started) Render(0, 0f, false);
                complete = false;
                completedLoops = 0;
                return;
            }
            if (!started)
            {
                started = true;
                try { Startup(); }
                catch (Exception ex) { Engine.Report(ex); }
                if (fire) Fire(onStart);
                if (!active) return;
            }
            float local = Math.Max(0, t - delay);
            int n = EffectiveLoops;
            bool done = n >= 0 && local >= duration * Math.Max(1, n) - Eps;
            int loopIndex;
            float f;
            if (done) { loopIndex = Math.Max(1, n) - 1; f = 1f; }
            else if (duration <= 0) { loopIndex = 0; f = 1f; }
            else
            {
                loopIndex = (int)Math.Floor(local / duration);
                f = Mathf.Clamp01((local - loopIndex * duration) / duration);
            }
            Render(loopIndex, f, fire);
            if (!active) return;
            if (fire) Fire(onUpdate);
            int nowCompleted = done ? Math.Max(1, n) : loopIndex;
            int crossed = nowCompleted - completedLoops;
            completedLoops = nowCompleted;
            if (fire) for (int i = 0; i < crossed && active; i++) Fire(onStepComplete);
            if (done && !complete)
            {
                complete = true;
                if (fire) Fire(onComplete);
                if (parent == null && autoKill && active) KillNow();
            }
            else if (!done) complete = false;
        }

        void Render(int loopIndex, float f, bool fire)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            try { Apply(backwards ? 1f - f : f, loopIndex, fire); }
            catch (Exception ex) { Engine.Report(ex); }
        }

        /// <summary>Reads start values when the tween first starts playing.</summary>
        internal abstract void Startup();
        /// <summary>Shows the tween at progress p (0..1 through one loop) in loop number loopIndex.</summary>
        internal abstract void Apply(float p, int loopIndex, bool fire);
        internal virtual void OnRewind() { }
        /// <summary>True when the object it animates has been destroyed.</summary>
        internal virtual bool TargetGone() => target is UnityEngine.Object o && !o;

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Engine.Report(ex); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    /// <summary>A value tween: from the getter's value at start to the end value.</summary>
    internal sealed class ValueTween<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T start, end;

        internal ValueTween(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
            this.lerp = lerp; this.add = add;
        }

        internal override void Startup()
        {
            start = getter();
            end = relative ? add(start, endValue) : endValue;
        }

        internal override void Apply(float p, int loopIndex, bool fire)
        {
            if (TargetGone()) return;
            int increment = loopType == LoopType.Incremental ? loopIndex : 0;
            float e = Easing.Evaluate(ease, p);
            if (increment == 0 && e == 1f) setter(end);
            else if (increment == 0 && e == 0f) setter(start);
            else setter(lerp(start, end, e + increment));
        }
    }

    /// <summary>A punch: swings around the start value with fading strength and returns to it exactly.</summary>
    internal sealed class PunchTween<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, float, T> offset;   // start + punch * amount
        readonly int vibrato;
        readonly float elasticity;
        T start;

        internal PunchTween(Func<T> getter, Action<T> setter, Func<T, float, T> offset, float duration, int vibrato, float elasticity)
        {
            this.getter = getter; this.setter = setter; this.offset = offset; this.duration = duration;
            this.vibrato = Math.Max(1, vibrato); this.elasticity = Mathf.Clamp01(elasticity);
        }

        internal override void Startup() => start = getter();

        internal override void Apply(float p, int loopIndex, bool fire)
        {
            if (TargetGone()) return;
            if (p <= 0f || p >= 1f) { setter(start); return; }
            float swing = (float)Math.Sin(Math.PI * vibrato * p);
            if (swing < 0) swing *= elasticity;
            setter(offset(start, swing * (1f - p)));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart;
        float position;      // the sequence's own timeline position last rendered
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        internal IEnumerable<Tween> Children => items.Where(i => i.tween != null).Select(i => i.tween);

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Insert(float atPosition, Tween t)
        {
            // Inserting a null, killed or already nested tween, or inserting anything once the
            // sequence has started, is dropped here without a word. DOTween refuses such calls
            // too, but logs a warning.
            if (!Adoptable(t)) return this;
            DOTweenManager.Remove(t);
            t.parent = this;
            t.playing = true;
            items.Add(new Item { start = atPosition, tween = t });
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + t.Span);
            return this;
        }

        bool Adoptable(Tween t)
        {
            if (t == null || t == this || !t.active || t.parent != null || started) return false;
            return true;
        }

        void Shift(float by)
        {
            foreach (Item i in items) i.start += by;
            duration += by;
            lastStart = 0;
        }

        internal override void Startup() { }

        internal override bool TargetGone() => Children.Any(c => c.TargetGone());

        internal override void Apply(float p, int loopIndex, bool fire)
        {
            float to = Easing.Evaluate(ease, p) * duration;
            if (loopIndex != lastLoop && loopType != LoopType.Yoyo) OnRewind();
            lastLoop = loopIndex;
            Drive(to, fire);
        }

        /// <summary>Back to the start of the timeline: children at their start values, callbacks armed again.</summary>
        internal override void OnRewind()
        {
            Drive(0f, false);
            foreach (Item i in items) i.fired = false;
            position = 0f;
        }

        void Drive(float to, bool fire)
        {
            if (TargetGone()) { if (parent == null) KillNow(); return; }
            if (to >= position)
            {
                foreach (Item i in items.OrderBy(i => i.start).ToArray())
                {
                    if (!active) return;
                    if (to < i.start - 1e-5f) continue;
                    if (i.callback != null)
                    {
                        if (!i.fired) { i.fired = true; if (fire) Fire(i.callback); }
                        continue;
                    }
                    float ct = Math.Min(to - i.start, i.tween.Span);
                    if (!i.tween.started || ct != i.tween.time) i.tween.Goto(Math.Max(0, ct), fire);
                }
            }
            else
            {
                foreach (Item i in items.OrderByDescending(i => i.start).ToArray())
                {
                    if (i.callback != null) { if (to < i.start - 1e-5f) i.fired = false; continue; }
                    if (!i.tween.started || to >= i.start + i.tween.Span) continue;
                    i.tween.Goto(Math.Max(0, to - i.start), false);
                }
            }
            position = to;
        }
    }
}
