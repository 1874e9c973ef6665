/*
 * Second chat tutorial step. It shows its tooltip, plays the hand animation on the chat view, then
 * waits for the tooltip to close, sending impressions 3 and 4 around those phases.
 */
using BB.Bingo.RoomModules.Tutorial.Chat.Steps;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using Core;
using Core.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Steps
{
    internal class AddBlitzyToFriendsStep : ChatTutorialStepBase
    {
        private readonly int _stepIndex;

        public AddBlitzyToFriendsStep(TutorialStepId tutorialStepId, int stepIndex, Func<int, string> tooltipNameFactory) : base(tutorialStepId, tooltipNameFactory, new NavigationParams(true, true))
        {
            _stepIndex = stepIndex;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IChatTutorialContext context)
        {
            context.Analytics.SendChatTutorialStepStartedImpression(3);

            var overlayPositionSource = GetOverlayPositionSource(_stepIndex, context);

            (var tooltip, var disposable) = CreateAndAddTooltipWithInstrumentation(_stepIndex, overlayPositionSource, context, 4);

            // Leaving the using block removes the tooltip's analytics handler and the tooltip
            // itself, including on the early cancelled return.
            using (disposable)
            {
                // The await ends early when the controller's stop token fires. The explicit check
                // that follows then returns Cancelled instead of going on to the click wait.
                await context.TutorialView.RunHandAnimationAndWaitAsync().WithFastCancellationSafe(context.Controller.StopToken);

                if (context.Controller.StopToken.IsCancellationRequested)
                    return OperationResult.Cancelled;

                context.Analytics.SendChatTutorialStepStartedImpression(4);
                // Cancellation during this wait is caught inside the helper, so the step still
                // reports Completed.
                await WrapWaitClickWithHandlingCancelationAsync(tooltip, context);
            }

            return OperationResult.Completed;
        }

    }
}
