/*
 * Creates reward icon views for event symbols, progress symbols and extra picks. Each method asks
 * the path resolver for the themed path and builds a remote resource node that loads that asset
 * through the remote loader. It then bounds the node to the requested size and wraps it in a
 * reward item view. The three methods differ only in the path they use.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using Monosyne;

namespace BB.Features.PickCrab.Common.Resources
{
    internal class PickCrabRewardViewFactory : IPickCrabRewardViewFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IPickCrabPathResolver _pickCrabPathResolver;
        private readonly Monosyne.Game _game;

        public PickCrabRewardViewFactory(IRemoteResourceLoader remoteResourceLoader,
                                         IPickCrabPathResolver pickCrabPathResolver,
                                         Monosyne.Game game)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _pickCrabPathResolver = pickCrabPathResolver;
            _game = game;
        }
        
        public IContentView CreateSymbolsRewardView(string themeName, Size size)
        {
            // A new node is built on every call, so no view is shared between callers; the
            // rectangle built from size is the area the loaded icon is bounded to.
            var contentView = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true)
            {
                Path = _pickCrabPathResolver.GetEventSymbolIconPath(themeName),
                BoundingRect = new Rectangle(size)
            };

            // The wrapper turns the remote node into the IContentView that callers of this factory
            // receive.
            return new RewardItemContentView(contentView);
        }

        public IContentView CreateProgressSymbolRewardView(string themeName, Size size)
        {
            var contentView = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true)
            {
                Path = _pickCrabPathResolver.GetProgressSymbolIconPath(themeName),
                BoundingRect = new Rectangle(size)
            };
            
            return new RewardItemContentView(contentView);
        }
        
        public IContentView CreateExtraPickRewardView(string themeName, Size size)
        {
            var contentView = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true)
            {
                Path = _pickCrabPathResolver.GetExtraPickIconPath(themeName),
                BoundingRect = new Rectangle(size)
            };

            return new RewardItemContentView(contentView);
        }
    }
}
