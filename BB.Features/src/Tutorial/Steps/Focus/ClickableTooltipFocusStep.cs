/*
 * Shows a tooltip over a fade layer with zero amount and waits until the tooltip raises Closing or
 * the controller's stop token is cancelled. It then removes both nodes and reports Completed.
 * Navigation is always blocked and kept on top.
 */
using System;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.Tutorial.Steps.Focus
{
    public class ClickableTooltipFocusStep<TContext> : AbstractFocusStep<TContext, IOperationResult>
        where TContext : ITutorialStepsContext
    {
        private readonly TooltipParams _tooltipParameters;

        public ClickableTooltipFocusStep(TutorialStepId id, Func<int, string> tooltipNameFactory,
            TooltipParams tooltipParameters)
            : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _tooltipParameters = tooltipParameters;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(TContext context)
        {
            Func<Vector2D> positionSource;
            if (_tooltipParameters.FromOverlay)
            {
                // An overlay tooltip follows a named placeholder. Otherwise the position comes
                // from the overridable GetCustomPositionSource.
                positionSource = GetOverlayPositionSource(_tooltipParameters.Index, context);
            }
            else
            {
                positionSource = GetCustomPositionSource(context);
            }

            // The fade node is created before the tooltip, so on the canvas the tooltip is added
            // after it.
            var fadeNode = CreateAndAddFade(0f, context);
            var tooltipNode = CreateAndAddTooltip(_tooltipParameters.Index, positionSource, context);

            try
            {
                await TaskUtils.FromEvent<OperationResult<Unit>>(a => tooltipNode.tooltipNode.Closing += a,
                    a => tooltipNode.tooltipNode.Closing -= a, context.Controller.StopToken);
            }
            catch (OperationCanceledException) when (context.Controller.StopToken.IsCancellationRequested)
            {
            }

            tooltipNode.disposable.Dispose();

            fadeNode.disposable.Dispose();

            return OperationResult.Completed;
        }

        /// <summary>
        /// Without an override, a non-overlay tooltip is placed at the zero vector.
        /// </summary>
        protected virtual Func<Vector2D> GetCustomPositionSource(TContext context)
        {
            return () => Vector2D.Zero;
        }
    }
}
