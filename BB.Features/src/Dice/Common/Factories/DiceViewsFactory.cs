/*
 * Builds reward icon views synchronously: each public method resolves an icon path and hands it
 * with a size to one helper that wraps a remote resource node in a reward item view. The node is
 * returned at once with its path set.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Dice.Common.Views;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using Monosyne;

namespace BB.Features.Dice.Common.Factories
{
    internal class DiceViewsFactory : IDiceViewsFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly Game _game;

        public DiceViewsFactory(IRemoteResourceLoader remoteResourceLoader, IDicePathResolver dicePathResolver, Game game)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _dicePathResolver = dicePathResolver;
        }

        public IContentView CreateRollRewardView(string themeName, Size size)
        {
            return CreateItemContentView(size, _dicePathResolver.ResolveItemViewPath(themeName));
        }

        /// <summary>
        /// The double dice boost path takes no theme, so every theme shares this icon.
        /// </summary>
        public IContentView CreateDoubleDiceBoostView(Size size)
        {
            return CreateItemContentView(size, _dicePathResolver.ResolveDoubleDiceBoostPath());
        }

        /// <summary>
        /// Uses the same dice points path that the minigame views factory loads for its small
        /// points icon.
        /// </summary>
        public IContentView CreatePointsRewardView(string themeName, Size size)
        {
            return CreateItemContentView(size, _dicePathResolver.ResolveDicePointsViewPath(themeName));
        }

        /// <summary>
        /// The node's bounding rectangle is set from the requested size before wrapping, so the
        /// returned view takes that size.
        /// </summary>
        private IContentView CreateItemContentView(Size size, string rewardIconPath)
        {
            var itemView = new RemoteResourceNode<ICollectionItemView>(_game, _remoteResourceLoader, true)
            {
                Path = rewardIconPath
            };

            itemView.BoundingRect = new Rectangle(size);
            return new RewardItemContentView(itemView);
        }
    }
}
