/*
 * Runs one tutorial overlay step as a chain of show animation, wait and hide animation, built as a
 * Flow on the caller's token. ShowStepAsync waits for the overlay's StepClosed event while the
 * overlay is registered on the navigation stack. ShowStepWithAnimationAsync waits on a
 * caller-supplied animation instead. The overloads without a sub-step pass sub-step 1.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal static class ChefTutorialOverlayViewExtensions
    {
        public static async Task WaitForStepClosedWithCancellationAsync(this IChefTutorialOverlayView overlay, NavigationStack navigationStack, CancellationToken token)
        {
            // Registration comes before the wait, and unregistering sits in finally, so the
            // overlay leaves the navigation stack whether the event fires, the token cancels or
            // the wait throws.
            navigationStack.Register(overlay);
            try
            {
                await TaskUtils.FromEvent(a => overlay.StepClosed += a, a => overlay.StepClosed -= a, token);
            }
            finally
            {
                navigationStack.Unregister(overlay);
            }
        }

        public static Task ShowStepAsync(this IChefTutorialOverlayView overlay, ChefTutorialStepId step, int subStep, NavigationStack navigationStack, CancellationToken token)
        {
            // The Flow label combines the method name, step and sub-step; for example, the rules
            // popup step produces "ShowStepAsync ShowWelcomePopup 2".
            return new Flow(token, $"{nameof(ShowStepAsync)} {step} {subStep}")
                .WithTask(() => overlay.ShowStepAnimatedAsync(step, subStep))
                .WithTask(() => overlay.WaitForStepClosedWithCancellationAsync(navigationStack, token))
                .WithTask(() => overlay.HideStepAnimatedAsync(step, subStep))
                .Run();
        }
        
        public static Task ShowStepAsync(this IChefTutorialOverlayView overlay, ChefTutorialStepId step, NavigationStack navigationStack, CancellationToken token)
        {
            return overlay.ShowStepAsync(step, 1, navigationStack, token);
        }

        public static Task ShowStepWithAnimationAsync(this IChefTutorialOverlayView overlay, ChefTutorialStepId step, int subStep, Func<Task> animation, CancellationToken token)
        {
            // The animation delegate takes the place of the StepClosed wait, so nothing is
            // registered on the navigation stack in this variant.
            return new Flow(token, $"{nameof(ShowStepWithAnimationAsync)} {step} {subStep}")
                .WithTask(() => overlay.ShowStepAnimatedAsync(step, subStep))
                .WithTask(animation)
                .WithTask(() => overlay.HideStepAnimatedAsync(step, subStep))
                .Run();
        }
        
        public static Task ShowStepWithAnimationAsync(this IChefTutorialOverlayView overlay, ChefTutorialStepId step, Func<Task> animation, CancellationToken token)
        {
            return overlay.ShowStepWithAnimationAsync(step, 1, animation, token);
        }
    }
}
