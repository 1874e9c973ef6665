/*
 * Carries only the tooltip id and collectible widget, passing null for every highlight, sun and
 * lock setting.
 */
using BB.Features.TopPanel.Widgets.Common.Views;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    internal class FtueBcsProcessCardsBoughtStepConfig : FtueBcsStepConfig
    {
        /// <summary>
        /// Its Content hosts the step's view, and its collect animation plays after that view.
        /// </summary>
        public readonly ICollectibleView WidgetView;

        public FtueBcsProcessCardsBoughtStepConfig(FtueBcsTooltipId tooltipId, ICollectibleView widgetView) : base(tooltipId, null, null, null, null)
        {
            WidgetView = widgetView;
        }
    }
}
