/*
 * Builds the animation action that plays when a collection item adds star progress on the round
 * summary view. TryCreate gets the increment from the context's stars progress and checks the new
 * total with every validator. If either step fails, it returns false with a null action. Create
 * then picks animations by whether the total hits a milestone, and it chains fireworks over all
 * milestones once progress is complete.
 */
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;
using BB.Features.Stars;
using BB.Features.Stars.Models;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class StarsProgressAnimationFactory : IStarsProgressAnimationFactory
    {
        private readonly IStarsProgressValidator[] _starsProgressValidators;

        public StarsProgressAnimationFactory(IStarsProgressValidator[] starsProgressValidators)
        {
            _starsProgressValidators = starsProgressValidators;
        }

        public bool TryCreate(
            int collectionItemId,
            RoundSummaryContext context,
            IRoundSummaryView view,
            out AbstractAction action)
        {
            action = null;

            var starsProgressContext = context.StarsProgressContext;
            // TryAdvanceProgress supplies only the increment, and the total used is info.Progress
            // plus that increment; for example, progress 4 plus 2 gives 6.
            if (!starsProgressContext.TryAdvanceProgress(collectionItemId, out var progressToAdd))
            {
                return false;
            }

            var info = starsProgressContext.Info;
            var cityId = context.CityInfo.Id;
            var currentProgress = progressToAdd + info.Progress;
            if (_starsProgressValidators.Any(v => !v.Validate(cityId, currentProgress, nameof(StarsProgressAnimationFactory))))
            {
                return false;
            }

            action = Create(info, currentProgress, view);
            return true;
        }

        private static AbstractAction Create(StarsProgressInfo info, int currentProgress, IRoundSummaryView view)
        {
            var component = view.GetComponent<IStarsProgressRoundResultViewComponent>();
            AbstractAction action = new FuncAction(() => component.ShowProgressElementAnimation(currentProgress));
            // milestone is the 1-based position of currentProgress in Milestones; for example, [3,
            // 6, 10] with progress 6 gives 2. The else branch handles progress that matches no
            // milestone.
            var milestone = info.Milestones.IndexOf(m => m == currentProgress) + 1;
            if (milestone > 0)
            {
                AbstractAction winMilestonesAction;
                // The checks run in priority order: the unlock milestone wins over completion, and
                // completion wins over the first milestone. Completion still adds the fireworks
                // below even when the unlock animation was chosen, because that check is separate.
                if (milestone == info.UnlockMilestone)
                {
                    winMilestonesAction = new FuncAction(() => component.ShowMilestoneUnlockWinAnimation(milestone));
                }
                else if (currentProgress == info.CompleteProgress)
                {
                    winMilestonesAction = new Parallel(new EmptyIntervalAction(component.GetMilestoneLastWinDuration(milestone)),
                        new FuncAction(() => component.ShowMilestoneLastWinAnimation(milestone)));
                }
                else if (milestone == 1)
                {
                    winMilestonesAction = new FuncAction(() => component.ShowMilestoneFirstWinAnimation(milestone));
                }
                else
                {
                    winMilestonesAction = new FuncAction(() => component.ShowMilestoneMiddleWinAnimation(milestone));
                }

                action = new Parallel(action, winMilestonesAction);
                if (currentProgress == info.CompleteProgress)
                {
                    // Fireworks play after the combined progress and win step, with d being
                    // GetMilestoneFireworksDuration of the hit milestone. Milestone 1 (flagged
                    // true) and milestones 2 to Length - 1 are each followed by d/10, and the last
                    // milestone by d. With three milestones the order is: 1, wait d/10, 2, wait
                    // d/10, 3, wait d.
                    var actions = new System.Collections.Generic.List<AbstractAction> { action };
                    var interval = component.GetMilestoneFireworksDuration(milestone) / 10f;
                    actions.Add(new FuncAction(() => component.ShowMilestoneFireworksAnimation(1, true)));
                    actions.Add(new EmptyIntervalAction(interval));
                    for (var index = 2; index < info.Milestones.Length; ++index)
                    {
                        // Copies the loop variable because a lambda captures the for variable
                        // itself, which would hold its final value by the time the action runs.
                        var order = index;
                        interval = component.GetMilestoneFireworksDuration(milestone) / 10f;
                        actions.Add(new FuncAction(() => component.ShowMilestoneFireworksAnimation(order, false)));
                        actions.Add(new EmptyIntervalAction(interval));
                    }

                    interval = component.GetMilestoneFireworksDuration(milestone);
                    var lastMilestone = info.Milestones.Length;
                    actions.Add(new FuncAction(() => component.ShowMilestoneFireworksAnimation(lastMilestone, false)));
                    actions.Add(new EmptyIntervalAction(interval));
                    action = new Sequence(actions);
                }
            }
            else
            {
                // With no milestone hit, the milestone particles start only after the progress
                // element's animation duration, while the element particles start together with
                // the element animation.
                var interval = component.GetProgressElementAnimationDuration(currentProgress);
                action = new Sequence(action, new EmptyIntervalAction(interval), new FuncAction(() => component.ShowMilestoneParticlesAnimation(currentProgress, info.Milestones.Length)));
                action = new Parallel(action, new FuncAction(() => component.ShowProgressElementParticlesAnimation(currentProgress)));
            }

            return action;
        }
    }
}
