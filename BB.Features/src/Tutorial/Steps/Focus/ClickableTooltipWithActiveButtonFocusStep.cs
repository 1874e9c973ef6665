/*
 * Puts a focus node on a looked-up button, shows a tooltip, and waits until the tooltip raises
 * Closing. The result is true only when the tooltip closed because the button was clicked. If no
 * button is found, or no tooltip parameters were given, it returns false without adding nodes.
 * Navigation is blocked, and AlwaysOnTop comes from the constructor. The base ExecuteAsync
 * discards the bool result.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Views;
using Core;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Tutorial.Steps.Focus
{
    public class ClickableTooltipWithActiveButtonFocusStep<TContext> : AbstractFocusStep<TContext, IOperationResult<bool>>
        where TContext : ITutorialStepsContext
    {
        private readonly TooltipParams _tooltipParameters;
        protected readonly Func<TContext, ButtonNode> ButtonLookup;

        public ClickableTooltipWithActiveButtonFocusStep(TutorialStepId id, Func<TContext, ButtonNode> lookup,
            Func<int, string> objectNameFactory, bool navigateAlwaysOnTop, TooltipParams tooltipParameters = null)
            : base(id, objectNameFactory, new NavigationParams(true, navigateAlwaysOnTop))
        {
            ButtonLookup = lookup;
            _tooltipParameters = tooltipParameters;
        }

        protected override async Task<IOperationResult<bool>> ExecuteInternalAsync(TContext context)
        {
            var button = ButtonLookup(context);
            if (button == null)
            {
                return new OperationResult<bool>(false);
            }

            // Captured and set by OnClicked, then read as the step's result after the wait.
            var isButtonClicked = false;

            if (_tooltipParameters == null)
            {
                // Without tooltip parameters there is nothing to show, so no nodes are added.
                return new OperationResult<bool>(false);
            }

            var focusNode = CreateAndAddFocus(button, context);

            Func<Vector2D> positionSource;

            // _tooltipParameters is non-null here, as the null case returned above.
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

            // A click marks the result true and closes the tooltip with Unit.Nothing, which ends
            // the wait below. The handler then detaches itself, so further clicks do not close the
            // tooltip again.
            void OnClicked()
            {
                isButtonClicked = true;
                tooltipNode.tooltipNode.DoClose(Unit.Nothing);
                button.Clicked -= OnClicked;
            }

            button.Clicked += OnClicked;

            // Unlike ClickableTooltipFocusStep, no stop token is passed here, so only the tooltip
            // closing ends this wait.
            await Core.Utils.TaskUtils.FromEvent<OperationResult<Unit>>(a => tooltipNode.tooltipNode.Closing += a,
                a => tooltipNode.tooltipNode.Closing -= a);

            focusNode.Item2.Dispose();
            tooltipNode.Item2.Dispose();

            return new OperationResult<bool>(isButtonClicked);
        }
    }
}
