/*
 * Handles a pin landing on a reward tile that has no board icon. After the base step handling, it
 * looks up this tile's reward in the minigame model by tile index. It then asks the rewards
 * animator for a flight to the central placeholder, built from a small reward view and a reward
 * view, and runs that flight together with the step sound on the view's frame pulse. Cancellation
 * is checked before the lookup and again once the animation is built, so a cancelled step plays
 * nothing.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    /// <summary>
    /// Reward tile with no board icon; on step it flies the prize to the central placeholder while
    /// its sound plays.
    /// </summary>
    internal class SmallRewardWithoutIconTile : TileBase
    {
        private const string OnTileStepSoundId = "sound_mg_reward_small";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IRewardsAnimator _rewardsAnimator;
        /// <summary>
        /// Used only to raise the jump-in event; stepping does not touch it.
        /// </summary>
        private readonly ITilesContext _tilesContext;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;

        public SmallRewardWithoutIconTile(
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IRewardViewFactory rewardViewFactory,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IRewardsAnimator rewardsAnimator,
            ITilesContext tilesContext,
            IDiceMetaSoundPlayer diceMetaSoundPlayer) : base(tileModel)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardViewFactory = rewardViewFactory;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _rewardsAnimator = rewardsAnimator;
            _tilesContext = tilesContext;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            await base.OnPinSteppedAsync(minigameModel, cancellationToken);

            // A tile without a reward, or a step cancelled during base handling, ends here with no
            // animation or sound.
            if (!TileModel.ContainsReward || cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The reward is read from the minigame model's tile with the same index, not from
            // TileModel. First throws if no tile in the model has that index.
            var reward = minigameModel.Tiles.First(t =>
            {
                return TileModel.TileIndex == t.TileIndex;
            }).Reward;

            // Both views are passed as delegates rather than made here. The reward view is created
            // through AsyncOps.TryOnBackgroundThread with the same token.
            var animation = await _rewardsAnimator.GetRewardAnimationActionCentralPlaceholderAsync(() =>
                    _diceMetaViewsFactory.CreateRewardSmallAsync(cancellationToken),
                () => AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(reward), cancellationToken),
                TileModel.TileIndex,
                reward,
                cancellationToken);

            // Building the animation is awaited, so the token is checked again before anything
            // plays.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The sound runs in parallel with the animation, so it starts with it rather than
            // after it.
            await new Parallel(animation, new FuncAction(() =>
                {
                    _diceMetaSoundPlayer.PlaySound(OnTileStepSoundId);
                }))
                .StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// Jumping onto this tile only raises the shared context event; the base behaviour is not
        /// called.
        /// </summary>
        public override Task OnPinJumpedInAsync(CancellationToken cancellationToken)
        {
            return _tilesContext.OnPinJumpedInEvent.Fire();
        }
    }
}
