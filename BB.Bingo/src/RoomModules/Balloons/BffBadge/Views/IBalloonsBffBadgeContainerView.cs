/*
 * Container view that exposes a badge view and a setter for it.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Balloons.BffBadge.Views
{
    internal interface IBalloonsBffBadgeContainerView : IContentView
    {
        IBalloonsBffBadgeView BadgeView { get; }
        void SetBadgeView(IBalloonsBffBadgeView badgeView);
    }
}
