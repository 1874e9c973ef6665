/*
 * Friends center open button with a join tooltip anchor, new feature or requests indications, and
 * an online friends count.
 */
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Views
{
    public interface IOpenNewFriendsCenterButtonView : IOpenPanelButtonView
    {
        ContainerNode JoinTooltipPlaceholder { get; }

        void ShowNewFeatureIndication();

        void ShowNewRequestsIndication();

        void HideIndication();

        void SetOnlineFriendsAmount(int onlineFriendsAmount);
    }
}
