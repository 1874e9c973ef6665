/*
 * Counts an int from 0 up to an end time in milliseconds. On every update it reports the remaining
 * time through TimerValueChanged.
 */
using System;
using Monosyne.Actions.Interval;

namespace BB.Bingo.Common.Actions
{
    public class DynamicTimerAction : InterpolateIntervalAction<int>
    {
        /// <summary>
        /// Starts as a no-op delegate, so Update can call it without a null check.
        /// </summary>
        public Action<int> TimerValueChanged = x => { };

        public DynamicTimerAction(Func<int, int, float, int> interpolationFunc)
        {
            EndValue = StartValue = 0;
            InterpolateFunction = interpolationFunc;
        }

        /// <summary>
        /// Call this before the action starts. Duration and end value are both timeMs, so with a
        /// linear interpolation function Value tracks elapsed milliseconds.
        /// </summary>
        public void SetEndTime(int timeMs)
        {
            DurationInMilliseconds = timeMs;
            EndValue = timeMs;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var res = base.Update(elapsedtime, lastupdatetime);
            
            // End 5000 with value 1200 gives 3800. The Math.Max keeps the reported time from
            // dropping below 0.
            var remainingTime = Math.Max(0, EndValue - Value);

            TimerValueChanged(remainingTime);
            return res;
        }
    }
}
