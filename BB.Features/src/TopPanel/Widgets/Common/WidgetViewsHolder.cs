/*
 * Shared registry of the live top-panel widget views. The boosts and coins controllers set their
 * entry on start and null it on stop, so a null property means that widget isn't running.
 */
using BB.Features.TopPanel.Widgets.Boosts.Views;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.MapMilestones.Views;

namespace BB.Features.TopPanel.Widgets.Common
{
  public class WidgetViewsHolder : IWidgetViewsHolder
  {
    public IBoostsWidgetView BoostsWidget { get; set; }

    public ICreditsWidgetView CreditsWidget { get; set; }

    public IPowerUpsWidgetView PowerUpsWidget { get; set; }

    public ICoinsWidgetView CoinsWidget { get; set; }
    
    public IMapMilestoneDailyBonusPanelView MapMilestoneDailyBonusView { get; set; }
  }
}
