/*
 * Drives a group of repeating interval actions from a single elapsed-time counter so they stay in
 * phase. The loop length comes from the first action that has a nonzero duration.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    public class RepeatIntervalSynchronizeActionsHolder
    {
        private readonly IReadOnlyList<RepeatInterval> _actions;
        private readonly float _animDuration;
        private float _elapsedTime;

        public RepeatIntervalSynchronizeActionsHolder(IReadOnlyList<RepeatInterval> actions)
        {
            _actions = actions;
            _animDuration = InitAnimDuration();
        }

        public void FramePulsate(float time)
        {
            // A zero loop length means no action has a duration, or the list is empty. In that
            // case nothing is stepped, which also keeps the wrap loop below from running forever.
            if (Math.Abs(_animDuration) < 0.01)
            {
                return;
            }

            _elapsedTime += time;

            foreach (var action in _actions)
            {
                // Every action is begun again and then stepped to the same shared elapsed time, so
                // all of them show the same phase on each frame.
                action.Begin();
                action.Step(_elapsedTime);
            }

            // Elapsed time is wrapped after stepping. For example, with a loop length of 1000, an
            // elapsed time of 950 and a frame of 100, the actions step at 1050 and the counter
            // then drops to 50.
            for (; _elapsedTime > _animDuration; _elapsedTime -= _animDuration) { }
        }

        /// <summary>
        /// Only the first nonzero DurationInMilliseconds counts, and the other actions' durations
        /// are ignored.
        /// </summary>
        private float InitAnimDuration()
        {
            foreach (var action in _actions)
            {
                if (action.Action.DurationInMilliseconds != 0)
                {
                    return action.Action.DurationInMilliseconds;
                }
            }

            return 0;
        }
    }
}
