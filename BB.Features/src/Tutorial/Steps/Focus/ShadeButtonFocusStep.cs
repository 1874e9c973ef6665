using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Views;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using TaskUtils = Core.Utils.TaskUtils;

namespace BB.Features.Tutorial.Steps.Focus
{
    /// <summary>
    /// Shades everything except a looked-up button and optionally shows a tooltip. It then runs the
    /// focus animation and waits for the button's next click before removing the added nodes. If no
    /// button is found, it returns Cancelled and adds nothing. The defaults are a 1.4 bounds
    /// multiplier, a 0.75 fade and a 2000 focus duration from TutorialConstants.
    /// </summary>
    public class ShadeButtonFocusStep<TContext> : AbstractFocusStep<TContext, IOperationResult>
        where TContext : ITutorialStepsContext
    {
        protected readonly Func<TContext, ButtonNode> ButtonLookup;

        private readonly TooltipParams _tooltipParameters;
        private readonly float _boundsMultiplier;
        private readonly float _fadeAmount;
        private readonly float _focusDuration;

        public ShadeButtonFocusStep(TutorialStepId id, Func<TContext, ButtonNode> lookup,
            Func<int, string> objectNameFactory, bool navigateAlwaysOnTop, TooltipParams tooltipParameters = null,
            float boundsMultiplier = TutorialConstants.DefaultMultiplier, float fadeAmount = TutorialConstants.DefaultFade, float focusDuration = TutorialConstants.DefaultDuration)
            : base(id, objectNameFactory, new NavigationParams(true, navigateAlwaysOnTop))
        {
            ButtonLookup = lookup;
            _tooltipParameters = tooltipParameters;
            _boundsMultiplier = boundsMultiplier;
            _fadeAmount = fadeAmount;
            _focusDuration = focusDuration;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(TContext context)
        {
            var button = ButtonLookup(context);
            if (button == null)
            {
                return OperationResult.Cancelled;
            }

            // Starts as a no-op so disposals can be appended with +=. Invoking it runs them in the
            // order added, the shade focus first and then the tooltip.
            var cleanup = new Action(() => { });

            var focusNode = CreateAndAddShadeFocus(button, context);
            cleanup += () => focusNode.disposable.Dispose();

            if (_tooltipParameters != null)
            {
                Func<Vector2D> positionSource;
                if (_tooltipParameters.FromOverlay)
                {
                    positionSource = GetOverlayPositionSource(_tooltipParameters.Index, context);
                }
                else
                {
                    // A non-overlay tooltip is kept centred on the button's world position.
                    positionSource = () => TutorialSceneUtils.GetWorldCenteredPosition(button);
                }

                var tooltipNode = CreateAndAddTooltip(_tooltipParameters.Index, positionSource, context);

                cleanup += () => tooltipNode.disposable.Dispose();
            }

            // The focus animation is awaited before the click handler is attached, so a click made
            // during the animation does not end the step.
            await focusNode.focusNode.FocusAsync(_boundsMultiplier, _focusDuration, _fadeAmount);

            // No cancellation token is passed, so only a click on the button ends the wait.
            await TaskUtils.FromEvent(a => button.Clicked += a, a => button.Clicked -= a);

            cleanup();

            return OperationResult.Completed;
        }
    }
}
