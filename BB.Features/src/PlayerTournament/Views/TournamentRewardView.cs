/*
 * Content view that shows a reward loaded remotely by path, exposing the loading node as its
 * content. The first size written sets the node's bounds and later sizes scale it. When centering
 * is enabled, the loaded view is re-centred once it arrives.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Views
{
    public class TournamentRewardView : ContentViewBase, ITournamentRewardView
    {
        private readonly bool                                                          _shouldCenterize;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        public TournamentRewardView(Game game, IRemoteResourceLoader remoteResourceLoader, bool shouldCenterize)
        {
            _shouldCenterize           = shouldCenterize;
            _remoteResourceNode        = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader, true);
            _remoteResourceNode.ViewLoaded += OnRemoteResourceNodeViewLoaded;

        }

        public override ContainerNode Content => _remoteResourceNode;

        /// <summary>
        /// An empty bounding rect means no size has been set yet, so the first value becomes the
        /// bounds; after that, Scale is used instead of replacing the rect.
        /// </summary>
        public Size Size
        {
            set
            {
                if (_remoteResourceNode.BoundingRect.IsEmpty())
                {
                    _remoteResourceNode.BoundingRect = new Rectangle(value);
                }
                else
                {
                    _remoteResourceNode.Scale(value);
                }
            }
        }
        
        public string RewardPath
        {
            set
            {
                _remoteResourceNode.Path = value;
            }
        }
        
        /// <summary>
        /// With centering enabled, moves the loaded content's transform origin to its bounding
        /// rect's position; otherwise the view is left as loaded.
        /// </summary>
        private void OnRemoteResourceNodeViewLoaded(RemoteResourceContentView view)
        {
            if (_shouldCenterize)
            {
                view.Content.TransformModel.Origin = view.Content.BoundingRect.Position();
            }
        }
    }
}
