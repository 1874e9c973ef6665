/*
 * Turns a reward identity (a theme id for coloring items and daub points, a pack key for packs)
 * into a reward icon view. The identity is resolved to a remote path through the path resolver.
 * That path goes into a remote resource node whose bounding rectangle matches the requested size,
 * and the node is wrapped in a reward content view. The three public methods differ only in which
 * resolver call they make.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Resources
{
    /// <summary>
    /// Builds reward icons as lazily loaded remote nodes of a fixed size, so views can be created
    /// synchronously before their content arrives.
    /// </summary>
    internal class ColoringRewardViewFactory : IColoringRewardViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IColoringPathResolver _pathResolver;

        public ColoringRewardViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader, IColoringPathResolver pathResolver)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _pathResolver = pathResolver;
        }

        public IContentView CreateColoringItemView(int themeId, Size size)
        {
            return CreateView(_pathResolver.ResolveItemViewPath(themeId), size);
        }

        public IContentView CreatePackView(string packKey, Size size)
        {
            return CreateView(_pathResolver.ResolvePackRewardViewPath(packKey), size);
        }

        public IContentView CreateDaubPointsView(int themeId, Size size)
        {
            return CreateView(_pathResolver.ResolveDaubPointsViewPath(themeId), size);
        }

        /// <summary>
        /// Every call builds a new node and view with nothing cached, so two requests with the same
        /// path produce two separate views.
        /// </summary>
        private IContentView CreateView(string path, Size size)
        {
            var loader = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader)
            {
                BoundingRect = new Rectangle(size),
                Path = path,
            };

            // Callers receive the wrapper typed as IContentView, never the node itself.
            return new RewardItemContentView(loader);
        }
    }
}
