using LORNEREX.Assets;
using System.Collections.Generic;

namespace LORNEREX.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    /// <summary>
    /// Pre-round widget with one progress component per tier.
    /// </summary>
    internal interface IWomenSoccerPreRoundProgressWidgetView : IContentView
    {
        IReadOnlyList<IWomenSoccerPreRoundTierProgressWidgetView> TierComponents { get; }
    }
}
