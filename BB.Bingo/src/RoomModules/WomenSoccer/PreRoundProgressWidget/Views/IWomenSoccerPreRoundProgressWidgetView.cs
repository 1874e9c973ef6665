/*
 * Pre-round progress widget that exposes its per-tier components as a read-only list.
 */
using BB.Assets;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundProgressWidgetView : IContentView
    {
        IReadOnlyList<IWomenSoccerPreRoundTierProgressWidgetView> TierComponents { get; }
    }
}
