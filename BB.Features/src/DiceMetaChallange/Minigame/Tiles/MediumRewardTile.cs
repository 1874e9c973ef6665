/*
 * Shows a medium reward tile on the board and plays its reward animation when the pin lands on it.
 * OnShowAsync builds the medium icon, marks the tile green and parents the icon to the shared
 * rewards placeholder over the tile. OnPinSteppedAsync looks the reward up in the current minigame
 * model and hands view creation to the rewards animator, then plays the step sound and runs the
 * animation on the view's frame pulse. The cancellation token is rechecked after every await, and
 * the method stops early if it is set.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Rewards;
using BB.Features.Resources.Remote;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class MediumRewardTile : TileBase
    {
        /// <summary>
        /// Played just before the reward animation starts; it is skipped if cancellation arrives
        /// while the animation is being built.
        /// </summary>
        private const string OnTileStepSoundId = "sound_mg_reward_medium";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IRewardsAnimator _rewardsAnimator;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;

        public MediumRewardTile(
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IRewardViewFactory rewardViewFactory,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IRewardsAnimator rewardsAnimator,
            IDiceMetaSoundPlayer diceMetaSoundPlayer) : base(tileModel)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardViewFactory = rewardViewFactory;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _rewardsAnimator = rewardsAnimator;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
        }

        public override async Task OnShowAsync(CancellationToken cancellationToken)
        {
            await base.OnShowAsync(cancellationToken);

            // Checked after the base call so that no icon view is created once cancellation is
            // requested.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            var iconViewResult = await _diceMetaViewsFactory.CreateRewardMediumIconAsync(cancellationToken);
            if (iconViewResult.IsCancelled)
            {
                return;
            }

            var iconView = iconViewResult.Result;
            // The icon already exists here, so a late cancellation must dispose it rather than
            // just return.
            if (cancellationToken.IsCancellationRequested)
            {
                iconView.Dispose();
                return;
            }

            ControlNode tile = _metaMiniGameView.GetTile(TileModel.TileIndex);

            _metaMiniGameView.SetTileState(tile, TileViewMod.PrizeGreen);

            Monosyne.Vector2D tileWorldPosition = tile.TransformModel.WorldTransform.Position;
            // The icon is parented to the rewards placeholder, not to the tile, so the tile's
            // world position is converted into the placeholder's local space to put the icon over
            // the tile.
            iconView.Content.TransformModel.Position = _metaMiniGameView.GetRewardsPlaceholder().CalculateWorldToLocal(tileWorldPosition);
            _metaMiniGameView.GetRewardsPlaceholder().AddChild(iconView);
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            await base.OnPinSteppedAsync(minigameModel, cancellationToken);

            if (!TileModel.ContainsReward || cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The reward comes from the minigame model passed in, matched by tile index, not from
            // this tile's own model. First throws if no tile has this index.
            var reward = minigameModel.Tiles.First(t =>
            {
                return TileModel.TileIndex == t.TileIndex;
            }).Reward;

            // Both views are passed as factories, so the animator decides when to create them. The
            // generic reward view is built through AsyncOps.TryOnBackgroundThread with the same
            // token.
            var animation = await _rewardsAnimator.GetRewardAnimationActionCentralPlaceholderAsync(() =>
                    _diceMetaViewsFactory.CreateRewardMediumAsync(cancellationToken),
                () => AsyncOps.TryOnBackgroundThread(() =>
                    _rewardViewFactory.Create(reward), cancellationToken),
                TileModel.TileIndex,
                reward,
                cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            _diceMetaSoundPlayer.PlaySound(OnTileStepSoundId);
            await animation.StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
        }
    }
}
