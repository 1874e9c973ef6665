/*
 * Shows a small reward tile by placing the reward's own icon inside a background frame over the
 * tile. Landing on the tile is handed entirely to an injected ITile. OnShowAsync builds both views
 * together, marks the tile as a small prize, scales the icon into the frame's placeholder, and
 * parents the frame to the shared rewards placeholder.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.UnitOfWork;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class SmallRewardWithIconTile : TileBase
    {
        private const string BackgroundRewardPlaceholderId = "reward_ph";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        /// <summary>
        /// Runs OnPinSteppedAsync in place of this class, so the landing behaviour is decided by
        /// whoever constructs the tile.
        /// </summary>
        private readonly ITile _onPinSteppedStrategy;

        public SmallRewardWithIconTile(
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IRewardViewFactory rewardViewFactory,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            ITile onPinSteppedStrategy) : base(tileModel)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardViewFactory = rewardViewFactory;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _onPinSteppedStrategy = onPinSteppedStrategy;
        }

        public override async Task OnShowAsync(CancellationToken cancellationToken)
        {
            await base.OnShowAsync(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The reward icon is built from this tile's own model on a background thread, and the
            // frame comes from the views factory. They return as Item1 and Item2 in that order.
            var viewResult = await TransactionsFacade.CreateAllOrDisposeAsync(() => Core.Utils.AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(TileModel.Reward), cancellationToken), () => _diceMetaViewsFactory.CreateRewardBackgroundViewAsync(cancellationToken), cancellationToken);
            if (viewResult.IsCancelled)
            {
                return;
            }

            var rewardIconView = viewResult.Result.Item1;
            var backgroundView = viewResult.Result.Item2;

            ControlNode tile = _metaMiniGameView.GetTile(TileModel.TileIndex);

            _metaMiniGameView.SetTileState(tile, TileViewMod.PrizeSmall);

            Monosyne.Vector2D tileWorldPosition = tile.TransformModel.WorldTransform.Position;
            // The frame must contain a node with this id that is a ContainerNode, or the cast
            // throws. StretchMode.Inside fits the icon within it.
            var placeholderNode = (ContainerNode)backgroundView.Content.FindById<ControlNode>(BackgroundRewardPlaceholderId);
            placeholderNode.AddWithScaling(rewardIconView, StretchMode.Inside);
            // The position is converted from world space into the rewards placeholder's local
            // space, because the frame is parented there and not to the tile.
            backgroundView.Content.TransformModel.Position = _metaMiniGameView.GetRewardsPlaceholder().CalculateWorldToLocal(tileWorldPosition);
            _metaMiniGameView.GetRewardsPlaceholder().AddChild(backgroundView);
        }

        public override Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            // The base implementation is not called; only the injected tile's behaviour runs.
            return _onPinSteppedStrategy.OnPinSteppedAsync(minigameModel, cancellationToken);
        }
    }
}
