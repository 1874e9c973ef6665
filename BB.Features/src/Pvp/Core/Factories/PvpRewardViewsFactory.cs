/*
 * Builds PvP reward icon views. Each method resolves a theme-specific icon path, creates a remote
 * resource node for that path, sizes it with a rectangle built from the requested size, and wraps
 * it in a RewardItemContentView. The three methods differ only in which path resolver call they
 * use. Every node they create shares the same loader and game instance.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Factories
{
    internal class PvpRewardViewsFactory : IPvpRewardViewsFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IPvpPathResolver _pathResolver;
        private readonly Game _game;

        public PvpRewardViewsFactory(IRemoteResourceLoader remoteResourceLoader, IPvpPathResolver pathResolver, Game game)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _pathResolver = pathResolver;
            _game = game;
        }

        public IContentView CreateTicketRewardView(string themeName, Size size)
        {
            // The path is set in the object initializer, so the node has it before BoundingRect is
            // assigned. The `true` constructor argument is the same in all three methods, so if it
            // changes, change all three together.
            var remoteAssetNode = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true) { Path = _pathResolver.ResolveTicketIconPath(themeName) };
            remoteAssetNode.BoundingRect = new Rectangle(size);
            return new RewardItemContentView(remoteAssetNode);
        }
        public IContentView CreatePointsView(string themeName, Size size)
        {
            var remoteAssetNode = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true) { Path = _pathResolver.ResolvePointsIconPath(themeName) };
            remoteAssetNode.BoundingRect = new Rectangle(size);
            return new RewardItemContentView(remoteAssetNode);
        }

        public IContentView CreateProgressPointsRewardView(string themeName, Size size)
        {
            var remoteAssetNode = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true) { Path = _pathResolver.ResolveProgressPointsIconPath(themeName) };
            remoteAssetNode.BoundingRect = new Rectangle(size);
            return new RewardItemContentView(remoteAssetNode);
        }
    }
}
