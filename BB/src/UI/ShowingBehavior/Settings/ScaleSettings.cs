/*
 * Duration, start scale and end scale for the scale animation, plus a time function that the
 * factory passes to the animator.
 */
using System;

namespace BB.UI.ShowingBehavior.Settings
{
    public class ScaleSettings
    {
        public readonly float Duration;
        public readonly float ScaleFrom;
        public readonly float ScaleTo;
        public readonly Func<float, float> TimeFunction;

        public ScaleSettings(float duration, float scaleFrom, float scaleTo, Func<float, float> timeFunc)
        {
            Duration = duration;
            ScaleFrom = scaleFrom;
            ScaleTo = scaleTo;
            TimeFunction = timeFunc;
        }
    }
}
