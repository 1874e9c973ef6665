/*
 * Keeps the game, the remote loader and the balloons path resolver given at construction, and uses
 * them to build boost reward views whose content loads remotely.
 */
namespace BB.Features.Balloons.Common
{
    using BB.Assets;
    using BB.Assets.Download;
    using Features.Resources.Remote;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Rewards.Views;

    public class BalloonsRewardViewFactory : IBalloonsRewardViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IBalloonsPathResolver _pathResolver;

        public BalloonsRewardViewFactory(
            Game game,
            IRemoteResourceLoader remoteResourceLoader,
            IBalloonsPathResolver pathResolver)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _pathResolver = pathResolver;
        }
        
        /// <summary>
        /// The node's bounds come from the caller's size, and its content loads from the resolved
        /// remote path.
        /// </summary>
        public IContentView CreateBalloonsBoostRewardView(Size size)
        {
            // A new node is built on each call, so no two returned views share one.
            var node = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader);

            node.BoundingRect = new Rectangle(size);
            node.Path = _pathResolver.GetBoostRewardViewPath();

            // The caller receives the wrapper typed as IContentView, not the node itself.
            return new RewardItemContentView(node);
        }
    }
}
