// Stand-in for the HOTween tween library: the ease types the game names, with the usual easing formulas.
using System;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Holds only some of HOTween's ease types. The library also has the Sine, Expo, Quart and
    /// Quint families, and more in, out and in-out forms of the curves listed here.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseInCirc,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseOutBounce,
        EaseOutElastic,
        AnimationCurve
    }

    internal static class Easing
    {
        const float Back = 1.70158f;

        // t runs 0..1; the result is the eased fraction of the change.
        public static float Evaluate(EaseType type, AnimationCurve curve, float t)
        {
            switch (type)
            {
                case EaseType.Linear:
                    return t;
                case EaseType.EaseInQuad:
                    return t * t;
                case EaseType.EaseOutQuad:
                    return t * (2 - t);
                case EaseType.EaseInOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case EaseType.EaseInCubic:
                    return t * t * t;
                case EaseType.EaseInCirc:
                    return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case EaseType.EaseInBack:
                    return t * t * ((Back + 1) * t - Back);
                case EaseType.EaseOutBack:
                {
                    float u = t - 1;
                    return u * u * ((Back + 1) * u + Back) + 1;
                }
                case EaseType.EaseInOutBack:
                {
                    float s = Back * 1.525f;
                    float u = t * 2;
                    if (u < 1)
                        return u * u * ((s + 1) * u - s) / 2;
                    u -= 2;
                    return (u * u * ((s + 1) * u + s) + 2) / 2;
                }
                case EaseType.EaseOutBounce:
                    return Bounce(t);
                case EaseType.EaseOutElastic:
                    if (t <= 0 || t >= 1)
                        return t <= 0 ? 0 : 1;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case EaseType.AnimationCurve:
                    return curve != null ? curve.Evaluate(t) : t;
            }
            return t;
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d)
                return n * t * t;
            if (t < 2 / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        // Shake: the share of the offset still applied at t; it starts at amplitude and dies away
        // in a swing of the given period (seconds), reaching 0 at the end.
        public static float Shake(float t, float duration, float amplitude, float period)
        {
            if (t >= 1)
                return 0;
            return (float)(amplitude * Math.Pow(2, -10 * t) * Math.Cos(2 * Math.PI * t * duration / period));
        }
    }
}
