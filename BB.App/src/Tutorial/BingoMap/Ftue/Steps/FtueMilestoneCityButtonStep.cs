/*
 * A tutorial focus step that finds a city's button in the HUD scene and shows a tooltip anchored
 * at the button's world-centred position. It then waits for the workflow manager's PostcardOpening
 * event or the controller's stop token. It returns true if the wait ended without a stop, and
 * false when the button is missing or the controller stopped.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using Core;
using Core.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Ftue.Steps
{
    internal class FtueMilestoneCityButtonStep : AbstractFocusStep<IFtueMapTutorialStepsContext, IOperationResult<bool>>
    {
        private readonly int _cityId;
        private readonly TooltipParams _tooltipParameters;

        public FtueMilestoneCityButtonStep(TutorialStepId id, Func<int, string> objectNameFactory, TooltipParams tooltipParameters, int cityId)
            : base(id, objectNameFactory, new NavigationParams(false, false))
        {
            _tooltipParameters = tooltipParameters;
            _cityId = cityId;
        }

        protected override async Task<IOperationResult<bool>> ExecuteInternalAsync(IFtueMapTutorialStepsContext context)
        {
            // The container id is built from the city id, so cityId 4 searches "city_4_cont" for
            // "city_button".
            var button = BB.Features.Tutorial.TutorialUtils.FindInCanvas<ButtonNode>(context.HudScene, $"city_{_cityId}_cont", "city_button");
            if (button == null)
            {
                // Without a button, no tooltip is created and the step reports false at once.
                return new OperationResult<bool>(false);
            }

            var stopToken = context.Controller.StopToken;
            var tooltip = CreateAndAddTooltip(_tooltipParameters.Index, () => TutorialSceneUtils.GetWorldCenteredPosition(button), context,
                () => button);

            // The tooltip's disposable is released when the wait ends, whether by the event or by
            // cancellation.
            using (tooltip.Item2)
            {
                await TaskUtils.FromEventSafe(x => context.WorkflowManager.PostcardOpening += x,
                    x => context.WorkflowManager.PostcardOpening -= x,
                    stopToken);
            }

            // The result is false only if the controller's stop token was cancelled.
            return new OperationResult<bool>(!stopToken.IsCancellationRequested);
        }
    }
}
