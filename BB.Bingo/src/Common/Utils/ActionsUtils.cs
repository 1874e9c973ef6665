/*
 * Schedules a callback to run once after a delay by chaining an empty wait action and a function
 * action into one sequence started on the given frame pulse.
 */
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using System;

namespace BB.Bingo.Common.Utils
{
    public static class ActionsUtils
    {
        public static AbstractIntervalAction StartTimeOutAction(Action action, int timeOut, IFramePulse framePulser)
        {
            var sequence = new SequenceInterval(
                new EmptyIntervalAction(timeOut), new FuncIntervalAction(action, false));

            ActionUtils.StartAction(sequence, framePulser);

            // Returns the sequence so the caller keeps a handle to the scheduled action.
            return sequence;
        }
    }
}
