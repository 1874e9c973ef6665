/*
 * A button view that also hosts another start-mini-game button view as its badge.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views
{
    interface IBlastStartMiniGameContainerView : IBlastStartMiniGameButtonView
    {
        void SetBadgeView(IBlastStartMiniGameButtonView badgeView);
    }
}
