// Stand-in for DOTween (DG.Tweening), which can't be had here: settings, control and shortcut extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null && t.active) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, LoopType.Restart);
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && t.active && !t.started) t.delay = t.delayLeft = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null && t.active) t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { if (t != null && t.active) t.speedBased = isSpeedBased; return t; }
        /// <summary>
        /// Only ease, update mode and OnComplete are copied here; DOTween's SetAs also copies the
        /// params' other settings, such as loops, delay and the other callbacks.
        /// </summary>
        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            if (t == null || !t.active || tweenParams == null) return t;
            if (tweenParams.ease.HasValue) t.ease = tweenParams.ease.Value;
            if (tweenParams.independentUpdate.HasValue) t.ignoreTimeScale = tweenParams.independentUpdate.Value;
            if (tweenParams.onComplete != null) t.onComplete = tweenParams.onComplete;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        // Like DOTween, these do nothing on a null or killed tween; a nested (sequenced) tween is driven by its sequence only.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenced) return;
            if (complete) t.Complete();
            t.Despawn(true);
        }

        // Jumps to the end (not for infinite loops) and runs OnComplete; an auto-kill tween is then killed.
        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.sequenced || t.loops < 0) return;
            t.delayLeft = 0;
            if (!t.complete) t.Goto(float.PositiveInfinity, true);
            if (t.active && t.autoKill) t.Despawn(true);
        }

        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.active && !t.sequenced) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active && !t.sequenced) t.playing = true; return t; }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenced) return;
            if (t.started) t.Rewind();
            t.elapsed = 0;
            t.completedLoops = 0;
            t.complete = false;
            t.delayLeft = includeDelay ? t.delay : 0;
            t.playing = true;
        }
    }

    public static class ShortcutExtensions
    {
        // A tweener on any float/Vector2/Vector3 value; the start value is read when the tween starts.
        internal static Tweener Make(object target, Func<float> get, Action<float> set, float end, float duration)
            => Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => Math.Abs(b - a));
        internal static Tweener Make(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, Func<Vector3, Vector3, Vector3> fixEnd = null)
            => Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => (b - a).magnitude, fixEnd);
        internal static Tweener Make(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
            => Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => (b - a).magnitude);

        static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> dist, Func<T, T, T> fixEnd = null)
        {
            var tw = new Tweener(target, duration);
            T start = default, to = end;
            tw.capture = () => { start = get(); to = fixEnd != null ? fixEnd(start, end) : end; };
            tw.setAt = e => set(lerp(start, to, e));
            tw.distance = () => dist(start, to);
            return tw;
        }

        // A tweener that offsets a Vector3 from its start by offset(progress); offset(1) is zero.
        static Tweener Offset(object target, Func<Vector3> get, Action<Vector3> set, float duration, Func<float, Vector3> offset)
        {
            var tw = new Tweener(target, duration) { ease = Ease.Linear };
            Vector3 start = default;
            tw.capture = () => start = get();
            tw.setAt = e => set(e >= 1 ? start : start + offset(e));
            return tw;
        }

        static float Punch(float p, int swings, float elasticity)
        {
            float s = (float)Math.Sin(p * Math.PI * swings);
            return (s < 0 ? s * elasticity : s) * (1 - p);
        }

        static Tweener DoPunch(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            return Offset(t, get, set, duration, p => punch * Punch(p, swings, Mathf.Clamp01(elasticity)));
        }

        // Shortest way per axis (RotateMode.Fast); FastBeyond360 goes the literal way.
        static Func<Vector3, Vector3, Vector3> RotFix(RotateMode mode)
        {
            if (mode != RotateMode.Fast) return null;
            return (s, e) => new Vector3(s.x + Wrap(e.x - s.x), s.y + Wrap(e.y - s.y), s.z + Wrap(e.z - s.z));
        }
        static float Wrap(float d) { d %= 360; if (d > 180) d -= 360; else if (d < -180) d += 360; return d; }

        // Snapping (rounding to whole numbers) is accepted but not applied.
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => Make(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, RotFix(mode));
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, RotFix(mode));
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => DoPunch(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
            => DoPunch(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity);

        // Real DOTween shakes randomly; this one shakes deterministically (a fading wobble per axis).
        public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // randomness is taken but never used; in DOTween it sets how far each shake's
            // direction may vary from the last.
            double w = Math.PI * Math.Max(2, vibrato * duration);
            return Offset(t, () => t.localScale, v => t.localScale = v, duration, p =>
            {
                float f = fadeOut ? 1 - p : 1;
                return new Vector3(strength.x * f * (float)Math.Sin(w * p), strength.y * f * (float)Math.Sin(w * p + 2.1),
                                   strength.z * f * (float)Math.Sin(w * p + 4.2));
            });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
            => Make(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
            => Make(r, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue, duration);

        public static Tweener DOFade(this Image image, float endValue, float duration)
            => Make(image, () => image.color.a, a => { var c = image.color; c.a = a; image.color = c; }, endValue, duration);

        // Moves along straight lines from the current position through the waypoints at even speed
        // (the path mode only sets orientation in DOTween, unused here).
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // pathType is ignored as well, so a CatmullRom path still runs as straight segments
            // here, while DOTween curves it through the waypoints.
            var tw = new Tweener(t, duration);
            Vector3[] pts = null;
            float[] len = null;
            tw.capture = () =>
            {
                pts = new Vector3[path.Length + 1];
                pts[0] = t.position;
                Array.Copy(path, 0, pts, 1, path.Length);
                len = new float[pts.Length];
                for (int i = 1; i < pts.Length; i++) len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
            };
            tw.setAt = e =>
            {
                float d = len[len.Length - 1] * e;
                int i = 1;
                while (i < pts.Length - 1 && len[i] < d) i++;
                float seg = len[i] - len[i - 1];
                t.position = seg > 0 ? pts[i - 1] + (pts[i] - pts[i - 1]) * ((d - len[i - 1]) / seg) : pts[i];
            };
            tw.distance = () => len[len.Length - 1];
            return tw;
        }

        // Reveals endValue over the old text, as DOTween's string plugin does (rich-text tags are not treated specially).
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true)
        {
            var tw = new Tweener(text, duration);
            string start = "", end = endValue ?? "";
            tw.capture = () => start = text.text ?? "";
            tw.setAt = e => text.text = TextAt(start, end, Mathf.Clamp01(e));
            return tw;
        }

        static string TextAt(string start, string end, float e)
        {
            int endLen = end.Length, startLen = start.Length;
            if (endLen == 0) return "";
            int len = Math.Clamp((int)Math.Round(endLen * e), 0, endLen);
            int maxLen = startLen > endLen ? startLen - (int)(startLen * ((float)len / endLen)) : startLen - len;
            string s = end.Substring(0, len);
            if (len < endLen && len < startLen) s += start.Substring(len, Math.Min(maxLen, startLen - len));
            return s;
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.ForTarget(target, t => t.Kill(complete));
        public static int DOPause(this Component target) => DOTween.ForTarget(target, t => t.Pause());
        public static int DOPlay(this Component target) => DOTween.ForTarget(target, t => t.Play());
    }
}
