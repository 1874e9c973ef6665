/*
 * Creates craft reward icon views. Each method points a remote resource node at a path from the
 * path resolver, sets the node's bounding rectangle from the requested size and wraps it in a
 * reward item content view. The two methods differ only in which icon path they ask for, the
 * general reward icon or the market currency icon.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using Monosyne;

namespace BB.Features.Craft.Common.Resources
{
    internal class CraftRewardViewFactory : ICraftRewardViewFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly ICraftPathResolver _craftPathResolver;
        private readonly Game _game;

        public CraftRewardViewFactory(
            IRemoteResourceLoader remoteResourceLoader,
            ICraftPathResolver craftPathResolver,
            Game game)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _craftPathResolver = craftPathResolver;
            _game = game;
        }

        public IContentView CreateCraftRewardView(string themeName, Size size)
        {
            var view = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, needsOwnContent: true)
            {
                Path = _craftPathResolver.GetRewardIconPath(themeName)
            };
            // The bounds come only from the size the caller passes in, so the caller decides how
            // large the icon is.
            view.BoundingRect = new Rectangle(size);

            return new RewardItemContentView(view);
        }

        public IContentView CreateCraftMarketCurrencyView(string themeName, Size size)
        {
            var view = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, needsOwnContent: true)
            {
                Path = _craftPathResolver.GetMarketCurrencyIconPath(themeName)
            };
            // This repeats the same steps as the reward icon, so a change to how icons are built
            // belongs in both methods.
            view.BoundingRect = new Rectangle(size);

            return new RewardItemContentView(view);
        }
    }
}
