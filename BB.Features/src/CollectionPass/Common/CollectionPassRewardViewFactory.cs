/*
 * Creates the reward icon for a collection pass. It builds a node that loads the icon scene from a
 * remote resource path, then wraps that node as a reward item content view.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.CollectionPass.Common
{
    internal class CollectionPassRewardViewFactory : ICollectionPassRewardViewFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly ICollectionPassPathResolver _collectionPassPathResolver;
        private readonly Game _game;

        public CollectionPassRewardViewFactory(
            Game game,
            IRemoteResourceLoader remoteResourceLoader,
            ICollectionPassPathResolver collectionPassPathResolver)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _collectionPassPathResolver = collectionPassPathResolver;
        }

        public IContentView CreateCollectionPassRewardView(Size size)
        {
            // Path is set in the initializer, right after construction, to the reward icon scene
            // path.
            var view = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true)
            {
                Path = _collectionPassPathResolver.ResolveRewardIconPath()
            };

            // The bounding rectangle is set from the caller's requested size before the node is
            // wrapped.
            view.BoundingRect = new Rectangle(size);

            return new RewardItemContentView(view);
        }
    }
}
