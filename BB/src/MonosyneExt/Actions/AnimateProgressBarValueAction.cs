/*
 * Animates a progress bar's value from a start to an end value by interpolation and writes each
 * result into the bar. An optional minimum change throttles those writes. A delayed constructor
 * reshapes the time curve so the bar holds still before it moves.
 */
using System;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.MonosyneExt.Actions
{
    public class AnimateProgressBarValueAction : InterpolateIntervalAction<float>
    {
        private readonly ProgressBarNode _progressBar;
        private float _lastValue;
        /// <summary>
        /// The default of -1 means no throttle: no difference is ever smaller than it, so every
        /// update writes the bar.
        /// </summary>
        private readonly float _updateValueDiff = -1;

        /// <summary>
        /// The form the obstacle trail's progress bar calls: a linear fill to the end value.
        /// </summary>
        public AnimateProgressBarValueAction(ProgressBarNode progressBar, float endValue, float duration)
            : this(progressBar, endValue, duration, MathHelper.LinearFloatInterpolationDelegate)
        {
        }

        public AnimateProgressBarValueAction(ProgressBarNode progressBar,
            float endValue,
            float duration,
            Func<float, float, float, float> interpolationFunction,
            float? updateValueDiff = null,
            float? startValue = null)
        {
            _progressBar = progressBar;
            // Without an explicit start, the bar's value at construction is used.
            StartValue = startValue ?? _progressBar.Numeric.Value;
            EndValue = endValue;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolationFunction;

            if (updateValueDiff.HasValue)
            {
                // Zero or negative thresholds are rejected with an ArgumentException.
                if (updateValueDiff.Value <= 0)
                {
                    throw new ArgumentException("Value range needs to be positive!");
                }

                _updateValueDiff = updateValueDiff.Value;
                _lastValue = StartValue;
            }
        }

        /// <summary>
        /// The form the wheel of offers' progress animator calls: the bar keeps its start value for
        /// <paramref name="delay"/> ms, then fills to <paramref name="destValue"/> over the duration.
        /// </summary>
        public AnimateProgressBarValueAction(float delay, ProgressBarNode barNode, float destValue, float duration,
            Func<float, float, float, float> interpolationFunc)
            : this(barNode, destValue, duration + delay, interpolationFunc)
        {
            // The total time is duration plus delay, and progress stays 0 through the delay. With
            // delay 500 and duration 1000, normalized t = 0.2 gives max(0, (300 − 500)/1000) = 0,
            // and t = 0.6 gives (900 − 500)/1000 = 0.4.
            TimeFunction = t => Math.Max(0f, (t * (duration + delay) - delay) / duration);
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var returnValue = base.Update(elapsedtime, lastupdatetime);

            if (!returnValue)
            {
                // While the action runs, the bar is left alone until the value has moved at least
                // the threshold from the last written value; the final update always writes. With
                // threshold 5 and a last write of 20, a value of 23 is skipped and 25 is written.
                if (_updateValueDiff > Math.Abs(Value - _lastValue))
                {
                    return returnValue;
                }
            }

            _progressBar.Numeric.Value = Value;
            _lastValue = Value;
            return returnValue;
        }
    }
}
