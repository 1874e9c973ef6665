/*
 * Creates bee reward views whose content loads from remote resources: a life icon showing an
 * amount, and a fast-mode boost icon of a given size. Paths come from the path resolver. The game
 * and the remote loader are handed to each view or node, and nothing is cached, so every call
 * returns a new view.
 */
namespace BB.Features.Bee.Common
{
    using BB.Assets;
    using BB.Assets.Download;
    using Features.Resources.Remote;
    using Monosyne;
    using Monosyne.Scene.V3;
    using PowerUps.Views;
    using Rewards.Views;

    internal class BeeRewardViewFactory : IBeeRewardViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IBeePathResolver _pathResolver;

        public BeeRewardViewFactory(
            Game game,
            IRemoteResourceLoader remoteResourceLoader,
            IBeePathResolver pathResolver)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _pathResolver = pathResolver;
        }

        public IContentView CreateLifeView(long amount)
        {
            // The amount is set after construction, on the view that is returned.
            var view = new RemotePowerUpIconView(_game, _remoteResourceLoader, _pathResolver.ResolveLifeViewPath());
            
            view.SetAmount(amount);

            return view;
        }

        public IContentView CreateFastModeBoostView(Size size)
        {
            // The node gets its bounding rectangle and path, and is then wrapped as the returned
            // content view.
            var node = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader);

            node.BoundingRect = new Rectangle(size);
            node.Path = _pathResolver.ResolveFastModeBoostViewPath();

            return new RewardItemContentView(node);
        }

        private IContentView CreateView(string path, Size size)
        {
            var node = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader);

            node.BoundingRect = new Rectangle(size);
            node.Path = path;

            return new RewardItemContentView(node);
        }
    }
}
