/*
 * Holder for a start mini-game badge view that exposes the current badge and lets a caller set it.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views
{
    public interface IStartMiniGameBadgeContainerView : IContentView
    {
        IStartMiniGameBadgeView BadgeView { get; }

        void SetBadgeView(IStartMiniGameBadgeView badgeView);
    }
}
