/*
 * Badge overlay view whose one member is the container node for a notification.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Badge.Views
{
    interface IBigWinJackpotOverCardsBadgeOverlayView : IContentView
    {
        ContainerNode NotificationPlaceholder { get; }
    }
}
