/*
 * Drives a progress bar from 0 up to a fixed duration. It can also show the remaining whole
 * seconds in a text node, and finishes when elapsed time reaches the duration.
 */
using System;
using System.Globalization;
using BB.MonosyneExt;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.Common.Actions
{
    internal class ProgressTimerAction : AbstractIntervalAction
    {
        private readonly ProgressBarNode _timerProgressBarNode;
        private readonly AbstractTextRendererNode _timerTextNode;

        public ProgressTimerAction(int durationMs, ProgressBarNode timerProgressBarNode, AbstractTextRendererNode timerTextNode = null)
        {
            _timerProgressBarNode = timerProgressBarNode;
            _timerTextNode = timerTextNode;
            DurationInMilliseconds = durationMs;
            // The bar's numeric model is set up here with 0, 0 and the duration, so Update can
            // write elapsed milliseconds straight into Value.
            _timerProgressBarNode.Numeric.SetValues(0f, 0f, DurationInMilliseconds);
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            _timerProgressBarNode.Numeric.Value = elapsedtime;
            if (_timerTextNode != null)
            {
                // The int cast applies before the division, so whole seconds are truncated. For
                // example, 4999 ms remaining shows 4 and 999 ms shows 0.
                var remainingSeconds = (int) Math.Max(DurationInMilliseconds - elapsedtime, 0f) / 1000;
                _timerTextNode.SetText(remainingSeconds.ToString(CultureInfo.InvariantCulture));
            }
            
            // Completion depends only on elapsed time, not on the bar's value.
            return elapsedtime >= DurationInMilliseconds;
        }
    }
}
