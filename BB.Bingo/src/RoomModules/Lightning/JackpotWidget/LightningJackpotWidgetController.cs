/*
 * Builds the in-round Lightning jackpot widget for rooms that have no pre-round widget, and adds a
 * child tooltip controller to it once its view exists. The tooltip controller gets the view's
 * tooltip, tooltip button and frame pulse, and it is created under this controller's stop token.
 * This relies on WidgetView being set when the hook runs.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Commands;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    /// <summary>
    /// The jackpot widget of a room without the pre-round widget: the in-round widget with its
    /// jackpots tooltip.
    /// </summary>
    internal class LightningJackpotWidgetController : LightningJackpotInRoundWidgetController
    {
        public LightningJackpotWidgetController(ILightningViewsFactory viewsFactory,
            ILightningInfoProvider infoProvider, ICreateControllerCommand createControllerCommand,
            ILightningAnimator animator, IBffModuleInfoProvider bffModuleInfoProvider)
            : base(viewsFactory, infoProvider, createControllerCommand, animator, bffModuleInfoProvider)
        {
        }

        /// <summary>
        /// WidgetView's members are read without null checks, so the view must already exist when
        /// this runs.
        /// </summary>
        protected override async Task OnWidgetViewCreatedAsync()
        {
            var parameters = new LightningJackpotWidgetTooltipController.Parameters(WidgetView.Tooltip,
                WidgetView.TooltipButton, WidgetView.FramePulse);
            var tooltipResult = await CreateControllerCommand
                .CreateControllerAsync<LightningJackpotWidgetTooltipController, LightningJackpotWidgetTooltipController.Parameters>(
                    parameters, token: StopToken);
            // A cancelled or failed creation leaves the widget without a tooltip. Only a completed
            // result is added as a child controller.
            if (tooltipResult.IsCompleted)
            {
                AddController(tooltipResult.Result);
            }
        }
    }
}
