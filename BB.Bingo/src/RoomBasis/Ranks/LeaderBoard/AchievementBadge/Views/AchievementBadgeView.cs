/*
 * Shows a remotely loaded achievement badge inside a placeholder node of the badge layout. The
 * constructor finds the placeholder and attaches a remote resource node to it. SetBadge and Reset
 * change the path that node loads. Disposal detaches and disposes the node before the base control
 * is disposed.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.AchievementBadge.Views
{
    public class AchievementBadgeView : UiControl, IAchievementBadgeView
    {
        private readonly ControlNode _badgePlaceholder;
        private readonly RemoteResourceNode<RemoteResourceContentView> _badgeView;

        public AchievementBadgeView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader
            ) : base(rootNode, contentManager)
        {
            _badgeView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader) { Visible = true };
            _badgePlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("completion_badge_placeholder");
            _badgePlaceholder.AddChild(_badgeView);
        }

        public void SetBadge(string path)
        {
            _badgeView.Path = path;
        }

        public void Reset()
        {
            _badgeView.Path = null;
        }

        protected override void OnDispose()
        {
            // This view created the child node, so it removes it in dispose mode before the base
            // disposal runs.
            _badgePlaceholder.RemoveChild(_badgeView, ComponentRemoveMode.Dispose);
            base.OnDispose();
        }
    }
}
