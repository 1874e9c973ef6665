/*
 * Spreads one scheduler interface over a list of schedulers. Each step action goes to the first
 * scheduler, in list order, that accepts it. Run, Reset and the pre- and post-step hooks reach
 * every scheduler, and the same TaskCompletionSource is passed to all of them, so one flow can
 * wait on another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Utils;

namespace BB.Features.Dice.Common.Scheduling
{
    internal class CompositeStepActionScheduler : IDiceStepActionScheduler
    {
        private readonly IList<IDiceStepActionScheduler> _schedulers;

        public CompositeStepActionScheduler(
            IList<IDiceStepActionScheduler> schedulers)
        {
            _schedulers = schedulers;
        }

        public bool TryScheduleStepAction(StepActionModel action)
        {
            // Order decides which scheduler gets an action: a DefaultStepActionScheduler accepts
            // every action, so schedulers after it never get one. With an empty list this returns
            // false.
            foreach (var scheduler in _schedulers)
            {
                if (scheduler.TryScheduleStepAction(action))
                {
                    return true;
                }
            }

            return false;
        }

        public Task RunAsync()
        {
            // Completes once every scheduler's flow has finished; with an empty list it completes
            // at once.
            return Task.WhenAll(_schedulers.Select(b => b.RunAsync()));
        }

        public void Reset()
        {
            _schedulers.ForEach(s => s.Reset());
        }

        public void OnPreActionsStarted(int tileIndex, TaskCompletionSource<Unit> stepStartTcs)
        {
            _schedulers.ForEach(b => b.OnPreActionsStarted(tileIndex, stepStartTcs));
        }

        public void OnPostActionsStarted(int tileIndex)
        {
            _schedulers.ForEach(b => b.OnPostActionsStarted(tileIndex));
        }
    }
}
