// Stand-in for DOTween (DG.Tweening), which can't be had here: tweens, sequences, the DOTween/DOVirtual statics and the update loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease;
        internal bool ignoreTimeScale, autoKill = true, speedBased, active = true, playing = true, started, complete, sequenced;
        internal TweenCallback onUpdate, onStepComplete, onComplete, onKill;

        internal Tween() { DOTween.Register(this); }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal virtual void Startup() { }
        // Puts the tween at linear position pos (0..duration) of loop number loop.
        internal abstract void Apply(int loop, float pos, bool fire);
        // Puts the tween back at its start, without callbacks (Restart).
        internal virtual void Rewind() { Apply(0, 0, false); }

        // Frame step of a top-level tween.
        internal void Step(float dt)
        {
            if (!playing) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            Goto(elapsed + dt, true);
            if (active && complete && !sequenced)
            {
                if (autoKill) Despawn(true);
                else playing = false;
            }
        }

        // Moves to total time `to` (over all loops); start values are captured on the first move.
        internal void Goto(float to, bool fire)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            int prevLoops = completedLoops;
            bool wasComplete = complete;
            int loop;
            float pos;
            if (loops >= 0 && to >= duration * loops)
            {
                to = duration * loops; complete = true; completedLoops = loops; loop = loops - 1; pos = duration;
            }
            else if (duration <= 0)
            {
                // Infinite loops of nothing: one loop per step.
                complete = false; completedLoops = to > elapsed ? completedLoops + 1 : 0; loop = completedLoops; pos = 0;
            }
            else
            {
                completedLoops = (int)(to / duration); pos = Math.Min(duration, to - completedLoops * duration);
                complete = false; loop = completedLoops;
            }
            elapsed = to;
            Apply(loop, pos, fire);
            if (!fire || !active) return;
            onUpdate?.Invoke();
            for (int i = prevLoops; i < completedLoops && active; i++) onStepComplete?.Invoke();
            if (complete && !wasComplete && active) onComplete?.Invoke();
        }

        internal virtual void Despawn(bool callOnKill)
        {
            if (!active) return;
            active = false;
            playing = false;
            DOTween.tweens.Remove(this);
            if (callOnKill) onKill?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Action capture;      // reads the start value when the tween starts
        internal Action<float> setAt; // sets the value at eased progress (0..1)
        internal Func<float> distance; // start-to-end distance, for SetSpeedBased

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            ease = Ease.OutQuad;
        }

        internal override void Startup()
        {
            capture?.Invoke();
            if (speedBased) duration = duration > 0 && distance != null ? distance() / duration : 0;
        }

        internal override void Apply(int loop, float pos, bool fire)
        {
            float p = duration > 0 ? pos / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            setAt(Eases.Evaluate(ease, p));
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; }

        List<Item> items = new List<Item>();
        float lastInsert, lastPos = -1; // lastPos: eased position last applied; -1 = before the start
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        public Sequence AppendInterval(float interval) { if (active) duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback)
        {
            if (active && callback != null) items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        Sequence Insert(float at, Tween t)
        {
            if (!active || t == null || !t.active || t.sequenced) return this;
            DOTween.tweens.Remove(t);
            t.sequenced = true;
            at += t.delay;
            t.delay = t.delayLeft = 0;
            if (t.loops < 0) t.loops = 1;
            t.autoKill = false;
            t.speedBased = false;
            t.playing = true;
            lastInsert = at;
            items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Startup() { items = items.OrderBy(i => i.at).ToList(); }

        float Map(int loop, float pos)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) pos = duration - pos;
            return duration > 0 ? duration * Eases.Evaluate(ease, pos / duration) : 0;
        }

        internal override void Apply(int loop, float pos, bool fire)
        {
            if (loop > lastLoop)
            {
                float end = Map(lastLoop, duration);
                Drive(lastPos, end, fire);
                if (!active) return;
                if (loopType == LoopType.Yoyo) lastPos = end;
                else { Drive(end, -1, false); lastPos = -1; }
            }
            else if (loop < lastLoop) fire = false;
            lastLoop = loop;
            float to = Map(loop, pos);
            Drive(lastPos, to, fire);
            lastPos = !fire && to <= 0 ? -1 : to;
        }

        internal override void Rewind()
        {
            Drive(lastPos, -1, false);
            lastPos = -1;
            lastLoop = 0;
        }

        // Drives the children and fires the callbacks between two positions of the sequence.
        void Drive(float from, float to, bool fire)
        {
            if (to >= from)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    var it = items[i];
                    if (it.callback != null) { if (fire && it.at > from && it.at <= to) it.callback(); continue; }
                    var t = it.tween;
                    float end = it.at + t.FullDuration;
                    if (!t.active || t.TargetGone || to < it.at || (from >= end && t.started)) continue;
                    t.Goto(Math.Clamp(to - it.at, 0, t.FullDuration), fire);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    var it = items[i];
                    if (it.callback != null) { if (fire && it.at >= to && it.at < from) it.callback(); continue; }
                    var t = it.tween;
                    float end = it.at + t.FullDuration;
                    if (!t.active || t.TargetGone || from < it.at || to > end) continue;
                    t.Goto(Math.Clamp(to - it.at, 0, t.FullDuration), fire);
                }
            }
        }

        internal override void Despawn(bool callOnKill)
        {
            if (!active) return;
            foreach (var it in items) if (it.tween != null) it.tween.active = it.tween.playing = false;
            base.Despawn(callOnKill);
        }
    }

    /// <summary>
    /// Only ease, update mode and OnComplete can be set here, while DOTween's TweenParams also
    /// holds loops, delay, id, other callbacks and more.
    /// </summary>
    public class TweenParams
    {
        internal Ease? ease;
        internal bool? independentUpdate;
        internal TweenCallback onComplete;

        public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }
        public TweenParams SetUpdate(bool isIndependentUpdate) { independentUpdate = isIndependentUpdate; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class DOTween
    {
        public static float timeScale = 1;
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() { UnityEngine.Host.TweenUpdate += Update; }

        internal static void Register(Tween t) => tweens.Add(t);

        public static Sequence Sequence() => new Sequence();

        // Kills every tween without callbacks; destroy also resets the settings (timeScale).
        public static void Clear(bool destroy = false)
        {
            foreach (var t in tweens.ToArray()) t.Despawn(false);
            tweens.Clear();
            if (destroy) timeScale = 1;
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && !t.sequenced && Equals(t.target, target)) { action(t); n++; }
            return n;
        }

        static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequenced) continue;
                if (t.TargetGone) { t.Despawn(false); continue; }
                t.Step((t.ignoreTimeScale ? unscaledDeltaTime : deltaTime) * timeScale);
            }
            tweens.RemoveAll(t => !t.active || t.sequenced);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onStepComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return ShortcutExtensions.Make(null, () => v, x => { v = x; onVirtualUpdate(x); }, to, duration);
        }
    }
}
