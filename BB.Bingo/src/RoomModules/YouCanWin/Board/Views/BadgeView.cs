/*
 * Shows a remotely loaded badge inside the layout node "completion_badge_placeholder". Setting a
 * path hands it to the owned remote-resource node, which loads that content, and Reset clears the
 * path again.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views
{
    internal class BadgeView : UiControl, IBadgeView
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _badgeView;

        public BadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _badgeView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            var point = rootNode.FindByIdAndVerify<ControlNode>("completion_badge_placeholder");
            point.AddChild(_badgeView);
        }

        public void SetBadge(string path)
        {
            _badgeView.Path = path;
        }

        public void Reset()
        {
            // Assigning null leaves the node attached under the placeholder, so a later SetBadge
            // can reuse it.
            _badgeView.Path = null;
        }
    }
}
