/*
 * A view holding a start badge, which it exposes after SetBadgeView.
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
