/*
 * Creates the content view for a points reward. Its content is loaded as a remote resource whose
 * path is resolved from the theme name. The node is sized to the requested size and wrapped as a
 * reward item content view.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Rewards.Views;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Factories
{
    internal class PickPackRewardsViewFactory : IPickPackRewardsViewFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IPickPackPathResolver _pickPacPathResolver;
        private readonly Game _game;

        public PickPackRewardsViewFactory(IRemoteResourceLoader remoteResourceLoader, IPickPackPathResolver pickPacPathResolver, Game game)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _pickPacPathResolver = pickPacPathResolver;
            _game = game;
        }

        public IContentView CreatePointsRewardView(string themeName, Size size)
        {
            // The path resolver maps the theme name to the points view resource, so each theme can
            // supply its own asset.
            var view = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true) {Path = _pickPacPathResolver.ResolvePointsViewPath(themeName)};
            // The bounding rectangle is built from the caller's `size`, so the remote content is
            // laid out in that area.
            view.BoundingRect = new Rectangle(size);
            // Wrapping the node in `RewardItemContentView` is what lets this remote resource node
            // be returned as an `IContentView`.
            return new RewardItemContentView(view);
        }
    }
}
