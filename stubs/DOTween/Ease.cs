// Stand-in for DOTween (DG.Tweening), which can't be had here: the Ease enum and its standard (Penner) curves.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only some of DOTween's eases exist here, so members of the real enum such as OutCubic,
    /// InOutCubic or InElastic are missing, and the numeric values of the later members differ from
    /// DOTween's.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, InQuart, OutQuart,
        InQuint, InExpo, OutExpo, OutCirc, InBack, OutBack, OutBounce, InOutBounce
    }

    internal static class Eases
    {
        const double S = 1.70158;

        // t in 0..1; Unset falls back to DOTween's default ease, OutQuad.
        internal static float Evaluate(Ease e, float time)
        {
            double t = time;
            switch (e)
            {
                case Ease.Linear: return time;
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad: return (float)(t * t);
                case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : -1 + (4 - 2 * t) * t);
                case Ease.InCubic: return (float)(t * t * t);
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(t - 1, 4));
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - (t - 1) * (t - 1)));
                case Ease.InBack: return (float)(t * t * ((S + 1) * t - S));
                case Ease.OutBack: return (float)((t - 1) * (t - 1) * ((S + 1) * (t - 1) + S) + 1);
                case Ease.OutBounce: return Bounce(time);
                case Ease.InOutBounce: return time < 0.5f ? (1 - Bounce(1 - time * 2)) / 2 : (1 + Bounce(time * 2 - 1)) / 2;
                default: return (float)(-t * (t - 2)); // OutQuad
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
