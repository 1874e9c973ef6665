/*
 * Tutorial step that waits for the map-milestone collect animation before running its clickable
 * tooltip focus. It first sets the fade to 0, then waits until either CollectAnimationFinished
 * fires or the tutorial controller's StopToken is cancelled. After that it unsubscribes, sets the
 * fade to 0.75 and runs the base step. The result of the base step is ignored, and the step always
 * returns Completed, even when the wait ended because of a stop.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.MapMilestones.Tutorials.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using Core;
using Monosyne;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    public class FirstObjectiveCollectedStep : ClickableTooltipFocusStep<IMapMilestoneTutorialStepContext>
    {
        private readonly MapMilestoneEventAggregator _milestoneEventAggregator;
        
        /// <summary>
        /// A new source is created for each run; both the event handler and the stop callback
        /// complete it with TrySetResult, so whichever comes second does nothing instead of
        /// throwing.
        /// </summary>
        private TaskCompletionSource<Unit> _animationCompleteTaskSource;
        
        public FirstObjectiveCollectedStep(TutorialStepId id, System.Func<int, string> tooltipNameFactory,
            TooltipParams tooltipParameters,MapMilestoneEventAggregator milestoneEventAggregator) : base(id, tooltipNameFactory, tooltipParameters)
        {
            _milestoneEventAggregator = milestoneEventAggregator;
        }
        
        protected override async Task<IOperationResult> ExecuteInternalAsync(IMapMilestoneTutorialStepContext context)
        {
            SetFade(context, 0f);
            
            _animationCompleteTaskSource = new TaskCompletionSource<Unit>();
            
            // The handler is attached with SubscribeWithReplay and removed with Unsubscribe once
            // the wait ends.
            _milestoneEventAggregator.CollectAnimationFinished.SubscribeWithReplay(OnCollectAnimationFinished);

            // The registration is disposed as soon as the wait finishes, so a later stop no longer
            // touches this source.
            using (context.TutorialController.StopToken.Register(() => { _animationCompleteTaskSource.TrySetResult(Unit.Nothing); }))
            {
                await _animationCompleteTaskSource.Task;
            }

            _milestoneEventAggregator.CollectAnimationFinished.Unsubscribe(OnCollectAnimationFinished);

            SetFade(context, 0.75f);
            
            await base.ExecuteInternalAsync(context);
            
            return OperationResult.Completed;
        }

        private static void SetFade(IMapMilestoneTutorialStepContext context, float fadeAmount)
        {
            // If the context has no fade, the amount is not changed.
            if (context.TryGetFade(out var fade))
            {
                fade.SetFadeAmount(fadeAmount);
            }
        }

        private void OnCollectAnimationFinished(IReadOnlyList<int> aggregate)
        {
            _animationCompleteTaskSource.TrySetResult(Unit.Nothing);
        }
    }
}
