/*
 * Holds settable references to the boosts, credits, power-ups and coins widget views and to the
 * map milestone daily bonus panel view. Every property has both a getter and a setter, so any
 * holder can have a view replaced.
 */
using BB.Features.MapMilestones.Views;
using BB.Features.TopPanel.Widgets.Boosts.Views;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;

namespace BB.Features.TopPanel.Widgets.Common
{
    public interface IWidgetViewsHolder
    {
        IBoostsWidgetView BoostsWidget { get; set; }
        ICreditsWidgetView CreditsWidget { get; set; }
        IPowerUpsWidgetView PowerUpsWidget { get; set; }
        ICoinsWidgetView CoinsWidget { get; set; }
        IMapMilestoneDailyBonusPanelView MapMilestoneDailyBonusView { get; set; }
    }
}
