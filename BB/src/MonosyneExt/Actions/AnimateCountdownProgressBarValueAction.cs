/*
 * Fills a progress bar toward its Max in step with the clock, ending at a fixed moment. Each
 * update turns the remaining time into a fraction of Max. Without an increment the bar takes that
 * value directly; with one it rises in fixed steps. Past the end time the bar is set to Max.
 */
using System;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Actions
{
    public class AnimateCountdownProgressBarValueAction : AbstractAction
    {
        private readonly ProgressBarNode _progressBar;
        private readonly float _updateValueIncrement;
        private readonly float _endValue;
        private readonly DateTime _endTime;
        private readonly TimeSpan _duration;
        private readonly bool _withGivenIncrement;
        private float _currentValue;

        private AnimateCountdownProgressBarValueAction(ProgressBarNode progressBar, TimeSpan duration,
            float? updateValueIncrement = null)
        {
            _progressBar = progressBar;
            _duration = duration;
            // The end time is fixed when the action is created, not when it starts, so any wait
            // before it runs uses up part of the duration.
            _endTime = Time.Now.Add(_duration);
            _endValue = _progressBar.Numeric.Max;

            if (updateValueIncrement != null)
            {
                _updateValueIncrement = updateValueIncrement.Value;
                // Stepping starts at one increment rather than zero. With Max 100 and increment
                // 25, the bar shows 25, 50 and 75 as time passes each mark, and the end branch
                // sets 100.
                _currentValue = updateValueIncrement.Value;
                _withGivenIncrement = true;
            }
        }

        public static AnimateCountdownProgressBarValueAction Create(ProgressBarNode progressBar, TimeSpan duration,
            float? updateValueIncrement = null)
        {
            return new AnimateCountdownProgressBarValueAction(progressBar, duration, updateValueIncrement);
        }

        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            if (_endTime > Time.Now)
            {
                // The fraction of time elapsed, scaled to the bar's Max. With a 10 s duration and
                // 4 s left, the fraction is 1 - 4000/10000 = 0.6.
                var valueToSet = (1 - (float)(_endTime.Subtract(Time.Now).TotalMilliseconds /
                                              _duration.TotalMilliseconds)) * _endValue;
                if (_withGivenIncrement)
                {
                    // At most one step is taken per update, so if several marks pass between two
                    // updates the bar catches up over the following updates.
                    if (valueToSet >= _currentValue)
                    {
                        _progressBar.Numeric.Value = _currentValue;
                        _currentValue += _updateValueIncrement;
                    }
                }
                else
                {
                    _progressBar.Numeric.Value = valueToSet;
                }
            }
            else
            {
                _progressBar.Numeric.Value = _endValue;
            }

            return _endTime <= Time.Now;
        }
    }
}
