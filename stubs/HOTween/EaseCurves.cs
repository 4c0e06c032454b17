// Stands in for HOTween's easing equations (Penner curves). iTween uses them too.
using System;

namespace Holoville.HOTween.Core
{
    internal static class EaseCurves
    {
        /// <summary>Maps progress t (0..1) to eased progress. Out and InOut are built from the
        /// family's In curve.</summary>
        internal static float Eval(EaseType type, float t, float overshootOrAmplitude, float period)
        {
            if (type == EaseType.Linear) return t;
            int v = (int)type - 1, family = v / 3, kind = v % 3;
            float a = overshootOrAmplitude, p = period;
            switch (kind)
            {
                case 0: return In(family, t, a, p);
                case 1: return 1 - In(family, 1 - t, a, p);
                // For the Back family this InOut mirrors the In curve with the overshoot
                // unchanged, whereas HOTween's Back InOut first scales the overshoot by 1.525.
                default: return t < 0.5f ? In(family, 2 * t, a, p) / 2 : 1 - In(family, 2 - 2 * t, a, p) / 2;
            }
        }

        static float In(int family, float t, float a, float p)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);           // Sine
                case 1: return t * t;                                          // Quad
                case 2: return t * t * t;                                      // Cubic
                case 3: return t * t * t * t;                                  // Quart
                case 4: return t * t * t * t * t;                              // Quint
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));  // Expo
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));   // Circ
                case 7:                                                        // Elastic
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    if (p <= 0) p = 0.3f;
                    double s;
                    if (a < 1) { a = 1; s = p / 4; } else s = p / (2 * Math.PI) * Math.Asin(1 / a);
                    return (float)(-(a * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * 2 * Math.PI / p)));
                case 8: return t * t * ((a + 1) * t - a);                      // Back
                default: return 1 - OutBounce(1 - t);                         // Bounce
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
