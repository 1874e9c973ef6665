/*
 * Waits a fixed time by the wall clock. Begin sets a deadline, and updates compare the clock
 * against it, finishing once the deadline has passed.
 */
using System;
using Monosyne.Actions.Interval;

namespace BB.MonosyneExt.Actions
{
    public class DelayIntervalAction : AbstractIntervalAction
    {
        private const int UpdateInterval = 150;

        private readonly float _delay;
        private DateTime _zeroTime;
        private float _previousElapsedtime;

        public DelayIntervalAction(float delay)
        {
            _delay = delay;
        }

        public override void Begin()
        {
            // The deadline is counted from each Begin, not from construction.
            _zeroTime = DateTime.Now.AddMilliseconds(_delay);
            _previousElapsedtime = 0;
            base.Begin();
        }

        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            // The clock is read only while elapsed time is below 1, or once it has moved more than
            // 150 since the last read. Finishing can therefore lag the deadline by up to that
            // interval.
            if (elapsedTime < 1 || elapsedTime - _previousElapsedtime > DelayIntervalAction.UpdateInterval)
            {
                _previousElapsedtime = elapsedTime;
                var timeSpan = _zeroTime.Subtract(DateTime.Now);
                return timeSpan.Ticks < 0;
            }

            return false;
        }
    }
}
