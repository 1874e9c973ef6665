/*
 * Shows the friends tooltip for its step index and waits until the tooltip starts closing. The
 * tooltip is disposed on every exit, and the step reports Completed.
 */
using System;
using System.Linq.Expressions;
using BB.Features.Tutorial.Steps;
using Core;
using Core.Utils;
using Monosyne;
using System.Threading.Tasks;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    internal class ShowFriendsTooltipTutorialStep : AbstractFriendsTutorialStep
    {
        private readonly int _stepIndex;

        public ShowFriendsTooltipTutorialStep(int stepIndex, Func<int, string> tooltipNameFactory) : base(stepIndex, tooltipNameFactory)
        {
            _stepIndex = stepIndex;
        }

        protected override async Task<IOperationResult> ExecuteWithAnalyticsAsync(IMapFriendsTutorialStepsContext context)
        {
            var overlayPositionSource = GetOverlayPositionSource(_stepIndex, context);
            var (tooltip, disposable) = CreateAndAddTooltip(_stepIndex, overlayPositionSource, context);
            using (disposable)
            {
                try
                {
                    // The wait is tied to the controller's stop token. The filter swallows
                    // cancellation only when that token was cancelled, so a stopped controller
                    // still ends the step as Completed, and other cancellations propagate.
                    await TaskUtils.FromEvent<OperationResult<Unit>>(x => tooltip.Closing += x, x => tooltip.Closing -= x, context.Controller.StopToken);
                }
                catch (OperationCanceledException) when (context.Controller.StopToken.IsCancellationRequested)
                {
                }
            }

            return OperationResult.Completed;
        }
    }
}
