/*
 * Shows a tooltip for a given duration, then hides it unless it has already been hidden.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BB.Utils;

using Monosyne;

namespace BB.Features.Views.Components
{
    public static class TooltipComponentExtensions
    {
        public static async Task ShowForAsync(this ITooltipComponent tooltipComponent, float duration, IFramePulse framePulse, CancellationToken token)
        {
            using (var delayTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                // Hiding the tooltip by other means cancels the linked source and ends the wait
                // early. Cancelling the caller's token has the same effect, because the source is
                // linked to it.
                Action hiddenCallback = () => delayTokenSource.Cancel();
                tooltipComponent.Hidden += hiddenCallback;
                tooltipComponent.Show();
                await MonosyneTimer.WaitSafeAsync(duration, framePulse, delayTokenSource.Token);
                // The handler is removed before the source is disposed, so a later Hidden event
                // cannot cancel a disposed source.
                tooltipComponent.Hidden -= hiddenCallback;
                if (tooltipComponent.IsActive)
                {
                    tooltipComponent.Hide();
                }
            }
        }
    }
}
