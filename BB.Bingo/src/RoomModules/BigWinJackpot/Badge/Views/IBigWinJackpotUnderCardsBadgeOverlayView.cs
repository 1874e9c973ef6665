/*
 * Badge overlay view whose one member is the container node for the indicator.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Badge.Views
{
    interface IBigWinJackpotUnderCardsBadgeOverlayView : IContentView
    {
        ContainerNode IndicatorPlaceholder { get; }
    }
}
