/*
 * Button view for opening the friends panel. It can show a new-feature indication or a
 * new-requests indication, or hide the indication.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Panels.Side.Views
{
    public interface IOpenFriendPanelButtonViewBase : IOpenPanelButtonView, IContentView, IDisposableOwner
    {
        void ShowNewFeatureIndication();
        void ShowNewRequestsIndication();
        void HideIndication();
    }
}
