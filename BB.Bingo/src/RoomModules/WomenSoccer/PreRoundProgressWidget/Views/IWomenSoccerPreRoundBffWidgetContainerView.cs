/*
 * Container with a settable active flag that holds one badge view, which can be replaced through
 * SetBadgeView.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundBffWidgetContainerView : IContentView
    {
        bool IsActive { get; set; }
        IWomenSoccerPreRoundBffWidgetView BadgeView { get; }
        void SetBadgeView(IWomenSoccerPreRoundBffWidgetView badgeView);
    }
}
