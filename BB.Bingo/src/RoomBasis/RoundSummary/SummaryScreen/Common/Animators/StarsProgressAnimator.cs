/*
 * Builds the animation action for one step of star progress on the round summary, adding amount to
 * the stored progress and choosing view animations by where the new value lands. A value that is
 * not a milestone gets the element animation followed by milestone particles, run alongside
 * element particles. A milestone value gets the element animation alongside an unlock, last, first
 * or middle win animation. When the value equals CompleteProgress, that pair is followed in
 * sequence by fireworks across the milestones.
 */
using System.Collections.Generic;
using BB.Features.RoundResults.View.Components;
using BB.Features.Stars.Models;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Animators
{
    internal class StarsProgressAnimator : IStarsProgressAnimator
    {
        public AbstractAction GetAdvanceProgressAction(StarsProgressInfo info, int amount, IRoundSummaryView view)
        {
            var roundResultsView = view.GetComponent<IStarsProgressRoundResultViewComponent>();
            
            // Get action for one Milestones
            var currentProgress = amount + info.Progress;

            // Incrementation for the Element
            AbstractAction progressElementIncAction = new FuncAction(() =>
            {
                roundResultsView.ShowProgressElementAnimation(currentProgress);
            }, true);

            // The new progress is looked up in Milestones and the index shifted to a 1-based
            // number: with milestones 3, 6 and 10, progress 5 plus amount 1 gives 6 and milestone
            // 2, while 7 is not found and is treated below as no milestone.
            var milestone = info.Milestones.IndexOf(m => m == currentProgress) + 1;
            
            // It will be not a Milestone
            if (milestone <= 0)
            {
                // The milestone particles wait for the duration the view reports for the element
                // animation at this progress, so they follow it.
                var duration = roundResultsView.GetProgressElementAnimationDuration(currentProgress);
                progressElementIncAction = new Sequence
                (
                    progressElementIncAction, 
                    new EmptyIntervalAction(duration),
                        
                    new FuncAction(() =>
                    {
                       roundResultsView.ShowMilestoneParticlesAnimation(currentProgress,
                           info.Milestones.Length);
                    }, true)
                );
                
                var particlesAnimAction = new FuncAction(() =>
                {
                    roundResultsView.ShowProgressElementParticlesAnimation(currentProgress);
                }, true);

                return new Parallel(progressElementIncAction, particlesAnimAction);
            }

            AbstractAction milestoneAnimAction;
            
            /* It will be a Milestone. Possible combinations:
             * Combination 1 - It's an Unlock Milestone
             */
            if (milestone == info.UnlockMilestone)
            {
                // The unlock check comes first, so a value that is both the unlock milestone and
                // CompleteProgress gets the unlock animation instead of the last-win one, yet
                // still gets the fireworks below.
                milestoneAnimAction = new FuncAction(() =>
                {
                    roundResultsView.ShowMilestoneUnlockWinAnimation(milestone);
                }, true);
            } // Combination 2 - It's the final Milestone
            else if (currentProgress == info.CompleteProgress)
            {
                var delay = roundResultsView.GetMilestoneLastWinDuration(milestone);
                // The empty interval runs in parallel with the instant call, so this action lasts
                // the reported last-win duration and anything sequenced after it waits that long.
                milestoneAnimAction = new Parallel(
                    new EmptyIntervalAction(delay),
                    new FuncAction(() =>
                    {
                        roundResultsView.ShowMilestoneLastWinAnimation(milestone);
                    }, true));
            } // Combination 3 - It's just middle Milestone
            else
            {
                // Milestone 1 gets the first-win animation; any later milestone that is neither
                // unlock nor final gets the middle one.
                milestoneAnimAction = milestone == 1
                    ? new FuncAction(() =>
                        {
                            roundResultsView.ShowMilestoneFirstWinAnimation(milestone);
                        }
                        , true)
                    : new FuncAction(() =>
                        {
                            roundResultsView.ShowMilestoneMiddleWinAnimation(milestone);
                        }
                        , true);
            }
            
            // Combine all actions for milestone in parallel
            var milestoneWinAction = new Parallel(
                progressElementIncAction, 
                milestoneAnimAction
            );


            // only for last milestone total win
            if (currentProgress == info.CompleteProgress)
            {
                var fireworksActions = new List<AbstractAction>{ milestoneWinAction };
                // A tenth of the fireworks duration separates one firework from the next; with a
                // duration of 20 each gap is 2.
                var firstFireworkDelay = roundResultsView.GetMilestoneFireworksDuration(milestone) / 10; // feeling fireworks first click

                
                fireworksActions.Add(new FuncAction(() =>
                {
                    roundResultsView.ShowMilestoneFireworksAnimation(1, true);
                }, true));
                
                fireworksActions.Add(new EmptyIntervalAction(firstFireworkDelay));
                
                // FW - Fire WoRks: Fireworks for other milestones
                for (var i = 2; i < info.Milestones.Length; i++)
                {
                    // Copied per iteration because a for loop shares one variable across
                    // iterations and the lambda runs later; without the copy every call would see
                    // the final value of i.
                    var order = i;
                    
                    var fwDelay = roundResultsView.GetMilestoneFireworksDuration(milestone) / 10;
                    
                    fireworksActions.Add(new FuncAction(() =>
                    {
                        roundResultsView.ShowMilestoneFireworksAnimation(order, false);
                    }, true));

                    fireworksActions.Add(new EmptyIntervalAction(fwDelay));
                }
                
                var delay = roundResultsView.GetMilestoneFireworksDuration(milestone);
                // The last firework uses the milestone count as its index and is followed by the
                // full duration instead of a tenth; with four milestones the order is 1, 2, 3,
                // then 4.
                var lastMilestone = info.Milestones.Length;
                
                fireworksActions.Add(new FuncAction(() =>
                {
                    roundResultsView.ShowMilestoneFireworksAnimation(lastMilestone, false);
                }, true));
                
                fireworksActions.Add(new EmptyIntervalAction(delay));
                
                // The milestone win pair runs first, then each firework and gap one after another.
                return new Sequence(fireworksActions);
            }

            return milestoneWinAction;
        }
    }
}
