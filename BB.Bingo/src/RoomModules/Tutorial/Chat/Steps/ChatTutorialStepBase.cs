/*
 * Base class for the chat tutorial steps. It wraps tooltip creation so that closing a tooltip
 * sends a UI-action analytics event, and it offers a wait for the tooltip to close. The wait turns
 * stop-token cancellation into a force-closed analytics event instead of an exception.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Steps
{
    internal abstract class ChatTutorialStepBase : AbstractFocusStep<IChatTutorialContext, IOperationResult>
    {
        protected ChatTutorialStepBase(TutorialStepId id, Func<int, string> tooltipNameFactory, NavigationParams navigationParams) : base(id, tooltipNameFactory, navigationParams)
        {
        }

        protected (ITutorialTooltip tooltip, IDisposable disposable) CreateAndAddTooltipWithInstrumentation(int index, Func<Vector2D> positionSource, IChatTutorialContext context, int stepIndex)
        {
            (var tooltip, var disposable) = CreateAndAddTooltip(index, positionSource, context);

            // The local handler captures stepIndex, so each caller picks the reported value, for
            // example 2 for the introduction step and 4 for the add-to-friends step.
            void CloseHandler(OperationResult<Unit> x)
            {
                context.Analytics.SendChatTutorialUiAction(stepIndex);
            }
            tooltip.Closing += CloseHandler;
            // The returned disposable unsubscribes the analytics handler before disposing the
            // original tooltip resources.
            return (tooltip, new DisposableSource(() =>
            {
                tooltip.Closing -= CloseHandler;
                disposable.Dispose();
            }));
        }

        protected async Task WrapWaitClickWithHandlingCancelationAsync(ITutorialTooltip tooltip, IChatTutorialContext context)
        {
            try
            {
                // Completes on the first Closing event. A cancellation through the controller's
                // stop token surfaces as OperationCanceledException and is swallowed after the
                // analytics call, so callers continue as if the tooltip had closed.
                await TaskUtils.FromEvent<OperationResult<Unit>>(x => tooltip.Closing += x, x => tooltip.Closing -= x, context.Controller.StopToken);
            }
            catch (OperationCanceledException)
            {
                context.Analytics.SendChatTutorialForceClosedAction();
            }
        }

    }
}
