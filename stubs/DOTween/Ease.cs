// Stand-in for DOTween (DG.Tweening), which can't be had here: the Ease enum and its standard (Penner) curves.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    internal static class Eases
    {
        const double S = 1.70158, P = 0.3;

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
                case Ease.OutCubic: return (float)(Math.Pow(t - 1, 3) + 1);
                case Ease.InOutCubic: return (float)(t < 0.5 ? 4 * t * t * t : 1 + 4 * Math.Pow(t - 1, 3));
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(t - 1, 4));
                case Ease.InOutQuart: return (float)(t < 0.5 ? 8 * Math.Pow(t, 4) : 1 - 8 * Math.Pow(t - 1, 4));
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return (float)(1 + Math.Pow(t - 1, 5));
                case Ease.InOutQuint: return (float)(t < 0.5 ? 16 * Math.Pow(t, 5) : 1 + 16 * Math.Pow(t - 1, 5));
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    return (float)(t < 0.5 ? 0.5 * Math.Pow(2, 20 * t - 10) : 1 - 0.5 * Math.Pow(2, -20 * t + 10));
                case Ease.InCirc: return (float)(1 - Math.Sqrt(Math.Max(0, 1 - t * t)));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - (t - 1) * (t - 1)));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? 0.5 * (1 - Math.Sqrt(Math.Max(0, 1 - 4 * t * t)))
                                           : 0.5 * (Math.Sqrt(Math.Max(0, 1 - Math.Pow(2 * t - 2, 2))) + 1));
                case Ease.InElastic:
                    if (t <= 0 || t >= 1) return (float)Math.Clamp(t, 0, 1);
                    return (float)(-Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - P / 4) * 2 * Math.PI / P));
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return (float)Math.Clamp(t, 0, 1);
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - P / 4) * 2 * Math.PI / P) + 1);
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return (float)Math.Clamp(t, 0, 1);
                    return t < 0.5 ? Evaluate(Ease.InElastic, time * 2) / 2 : 0.5f + Evaluate(Ease.OutElastic, time * 2 - 1) / 2;
                case Ease.InBack: return (float)(t * t * ((S + 1) * t - S));
                case Ease.OutBack: return (float)((t - 1) * (t - 1) * ((S + 1) * (t - 1) + S) + 1);
                case Ease.InOutBack:
                {
                    double s = S * 1.525;
                    if (t < 0.5) return (float)(2 * t * 2 * t * ((s + 1) * 2 * t - s) / 2);
                    double u = 2 * t - 2;
                    return (float)((u * u * ((s + 1) * u + s) + 2) / 2);
                }
                case Ease.InBounce: return 1 - Bounce(1 - time);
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
