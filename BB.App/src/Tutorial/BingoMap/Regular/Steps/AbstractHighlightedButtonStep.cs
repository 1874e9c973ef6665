/*
 * A base for tutorial steps that point a tooltip at one button and wait for the player to press
 * it. A subclass finds the button and calls ShowTooltipWithHighlightedButtonAsync. That method
 * needs a fade from the context and keeps the button out of it. It places the tooltip from the
 * overlay or at the button's centre, as the stored tooltip parameters choose, and completes once
 * the button is clicked.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt.Utils;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public abstract class AbstractHighlightedButtonStep : AbstractFocusStep<IMapTutorialStepsContext, IOperationResult>
    {
        protected AbstractHighlightedButtonStep(TutorialStepId id, Func<int, string> tooltipNameFactory, int tooltipId, TooltipParams tooltipParameters) : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _tooltipId = tooltipId;
            _tooltipParameters = tooltipParameters;
        }

        protected async Task<IOperationResult> ShowTooltipWithHighlightedButtonAsync(
            IMapTutorialStepsContext context,
            ButtonNode button)
        {
            // Without a fade there is nothing to highlight against, so the step ends as cancelled
            // and no tooltip is created.
            if (!context.TryGetFade(out var fadeHolder))
                return Core.OperationResult.Cancelled;

            // The exclusion lives only for this block, so the button stays unfaded until the click
            // arrives and the tooltip handle is disposed.
            using (fadeHolder.AddExclusions(new WidgetsFromRegularExclusion(button, true)))
            {
                var positionSource = _tooltipParameters.FromOverlay ? GetOverlayPositionSource(_tooltipId, context) : GetButtonPositionSource(button);
                var (tooltip, handle) = CreateAndAddTooltip(_tooltipId, positionSource, context);

                // Subscribes to Clicked, resumes on the first click and unsubscribes. No timeout
                // is applied here, so the step waits as long as the button is not pressed.
                await (TaskUtils.FromEvent(
                    action => button.Clicked += action,
                    action => button.Clicked -= action));
                handle.Dispose();
            }

            return OperationResult.Completed;
        }

        private static Func<Vector2D> GetButtonPositionSource(ButtonNode button)
        {
            // Returns a delegate rather than a point, so the position is recomputed each time it
            // is read and follows the button if it moves.
            return () => TutorialSceneUtils.GetWorldCenteredPosition(button);
        }

        private readonly int _tooltipId;
        private readonly TooltipParams _tooltipParameters;
    }
}
