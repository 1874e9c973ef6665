/*
 * Shows a badge image that is loaded remotely inside the "completion_badge_placeholder" node of
 * the view's tree. The constructor creates one RemoteResourceNode and attaches it to that
 * placeholder. SetBadge and Reset only change the node's Path and leave loading to the node
 * itself. On dispose, the resource node is detached and disposed before the base control cleans
 * up.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Common;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal class BadgeView : UiControl, IBadgeView
    {
        [NotNull]
        private readonly RemoteResourceNode<RemoteResourceContentView> _badgeView;

        [NotNull]
        private readonly ControlNode _badgePlaceholder;

        public BadgeView(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _badgeView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);

            _badgePlaceholder = rootNode.FindByIdAndVerify<ControlNode>("completion_badge_placeholder");
            _badgePlaceholder.AddChild(_badgeView);
        }

        public void SetBadge([NotNull] string path)
        {
            // A new path simply replaces the old one on the same node, so no new child node is
            // ever created.
            _badgeView.Path = path;
        }

        public void Reset()
        {
            _badgeView.Path = null;
        }

        protected override void OnDispose()
        {
            // The remove is done with Dispose mode, so the resource node is disposed along with
            // this view.
            _badgePlaceholder.RemoveChild(_badgeView, ComponentRemoveMode.Dispose);
            base.OnDispose();
        }
    }
}
