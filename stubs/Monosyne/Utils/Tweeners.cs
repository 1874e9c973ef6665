// Stand-in for the Monosyne game engine: the easing functions reached as Tweeners.<Curve>.<Ease>(t, start, change).
using System;

namespace Monosyne
{
    public static class Tweeners
    {
        public static class Quad
        {
            public static readonly Func<float, float> EaseInOnUnitIntervalDelegate = Utils.Tweeners.Quad.EaseInOnUnitIntervalDelegate;

            public static float EaseInOut(float t, float start, float change) => start + change * Utils.Tweeners.Quad.EaseInOutOnUnitInterval(t);

            public static readonly Func<float, float> EaseOutOnUnitIntervalDelegate = Utils.Tweeners.Quad.EaseOutOnUnitIntervalDelegate;
        }

        public static class Back
        {
            public static float EaseIn(float t, float start, float change) => start + change * t * t * (2.70158f * t - 1.70158f);

            public static float EaseOut(float t, float start, float change) => start + change * (1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1));
        }

        public static class Cubic
        {
            public static float EaseOut(float t, float start, float change) => start + change * (1 - (1 - t) * (1 - t) * (1 - t));

            public static float EaseInOnUnitInterval(float t) => Utils.Tweeners.Cubic.EaseInOnUnitInterval(t);
        }

        public static class Quart
        {
            public static float EaseInOnUnitInterval(float t) => t * t * t * t;
        }

        public static class Linear
        {
            public static readonly Func<float, float> LinearOnUnitIntervalDelegate = Utils.Tweeners.Linear.LinearOnUnitIntervalDelegate;
        }

        public static class Quint
        {
            public static float EaseInOnUnitInterval(float t) => t * t * t * t * t;
        }
    }
}
