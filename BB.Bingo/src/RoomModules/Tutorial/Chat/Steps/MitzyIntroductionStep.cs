/*
 * First chat tutorial step. It shows an introduction tooltip with the player's user name filled
 * into its "user_name" text node, then waits until that tooltip closes.
 */
using BB.Bingo.RoomModules.Tutorial.Chat.Steps;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt;
using Core;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Steps
{
    internal class MitzyIntroductionStep : ChatTutorialStepBase
    {
        private readonly int _stepIndex;
        private readonly string _userName;

        /// <summary>
        /// Uses TutorialStepId.None, unlike the add-to-friends step, which passes an explicit id.
        /// </summary>
        public MitzyIntroductionStep(int stepIndex, string userName, Func<int, string> tooltipNameFactory) : base(TutorialStepId.None, tooltipNameFactory, new NavigationParams(true, true))
        {
            _stepIndex = stepIndex;
            _userName = userName;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IChatTutorialContext context)
        {
            context.Analytics.SendChatTutorialStepStartedImpression(2);

            var overlayPositionSource = GetOverlayPositionSource(_stepIndex, context);

            (var intoroTooltip, var disposable) = CreateAndAddTooltipWithInstrumentation(_stepIndex, overlayPositionSource, context, 2);
            // FindByIdAndVerify is used to locate the "user_name" node in the tooltip content
            // before setting the text.
            intoroTooltip.Content.FindByIdAndVerify<AbstractTextRendererNode>("user_name")
                .SetText(_userName);

            using (disposable)
            {
                // Waits inside the using block so the tooltip and its handler stay alive until it
                // closes or the controller stops.
                await WrapWaitClickWithHandlingCancelationAsync(intoroTooltip, context);
            }

            return OperationResult.Completed;
        }
    }
}
