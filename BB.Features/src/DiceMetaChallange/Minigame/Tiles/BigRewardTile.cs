/*
 * Board tile for the big reward. When shown, it attaches a big-win icon to its board tile. When
 * the pin lands on it, it plays the reward animation with a step sound, then a big-win animation
 * with its own sound, centred on the current screen projection. Between the awaits it checks the
 * token or the result's IsCancelled flag, so a cancelled step returns before more views are
 * created or attached.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class BigRewardTile : TileBase
    {
        /// <summary>
        /// Played in parallel with the reward animation.
        /// </summary>
        private const string OnTileStepSoundId = "sound_mg_reward_big";
        /// <summary>
        /// Played in parallel with the big-win animation.
        /// </summary>
        private const string OnBigRewardAnimationSoundId = "sound_mg_big_win_animation";
        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IRewardsAnimator _rewardsAnimator;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;

        public  BigRewardTile(
            IDiceMetaMiniGameView metaMiniGameView, 
            DiceTileModel tileModel,
            IRewardViewFactory rewardViewFactory, 
            IDiceMetaViewsFactory diceMetaViewsFactory, 
            IRewardsAnimator rewardsAnimator,
            IDiceMetaSoundPlayer diceMetaSoundPlayer) 
            : base(tileModel)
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

            // Checked after the base call so no tile view is requested once showing has been
            // cancelled.
            if(cancellationToken.IsCancellationRequested)
                return;

            var tileViewResult = await _diceMetaViewsFactory.CreateBigWinTileViewAsync(cancellationToken);

            if (tileViewResult.IsCancelled)
                return;

            var tileView = tileViewResult.Result;
            // The icon is parented to the board tile node at this tile's index, so it is
            // positioned relative to that tile.
            _metaMiniGameView.GetTile(TileModel.TileIndex).AddChild(tileView);
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            await base.OnPinSteppedAsync(minigameModel, cancellationToken);

            // Tiles without a reward do nothing beyond the base step.
            if (!TileModel.ContainsReward || cancellationToken.IsCancellationRequested)
                return;

            // The reward is read from the minigame model's tile with the same index, not from
            // TileModel. First throws InvalidOperationException if no such tile exists.
            var reward = minigameModel.Tiles.First(t => TileModel.TileIndex == t.TileIndex).Reward;

            // Both views are passed as factories so the animator decides when to build them: the
            // big reward placeholder, and the concrete reward view built through
            // AsyncOps.TryOnBackgroundThread with a null second argument.
            var rewardAnimationAction = await _rewardsAnimator.GetRewardAnimationActionOwnPlaceholderAsync(
                () => _diceMetaViewsFactory.CreateRewardBigAsync(cancellationToken),
                () => AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(reward, null), cancellationToken),
                TileModel.TileIndex,
                reward,
                cancellationToken);

            if (cancellationToken.IsCancellationRequested)
                return;

            var bigWinResult = await _diceMetaViewsFactory.CreateBigWinAnimAsync(cancellationToken);

            if (bigWinResult.IsCancelled)
                return;

            var bigWinAnimation = bigWinResult.Result;

            // At this point the animation view exists but has not been added to the scene, so on
            // cancellation it is disposed here.
            if (cancellationToken.IsCancellationRequested)
            {
                bigWinAnimation.Dispose();
                return;
            }
            InitializeBigWinAnimation(bigWinAnimation);

            // Order on the view's frame pulse: the reward animation runs with the step sound, then
            // the big-win animation runs with its sound, and finally the big-win view is detached
            // from ThrowableDicesRoot, where InitializeBigWinAnimation added it.
            await ActionUtils.StartActionAsync(
                new Sequence(
                    new Parallel(
                        rewardAnimationAction,
                        new FuncAction(() => _diceMetaSoundPlayer.PlaySound(OnTileStepSoundId))),
                    new Parallel(
                        bigWinAnimation.PlayAction,
                        new FuncAction(() => _diceMetaSoundPlayer.PlaySound(OnBigRewardAnimationSoundId))),
                    new FuncAction(() => _metaMiniGameView.ThrowableDicesRoot.RemoveChild(bigWinAnimation))),
                _metaMiniGameView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// Adds the animation under ThrowableDicesRoot and places it at the middle of the game's
        /// current projection, converted from world space to that root's local space. Example: X 0,
        /// Right 1280, Y 0 and Bottom 720 give a centre of (640, 360) before conversion.
        /// </summary>
        private void InitializeBigWinAnimation(IModAnimView bigWinAnimation)
        {
            _metaMiniGameView.ThrowableDicesRoot.AddChild(bigWinAnimation);

            var curerntProjection = _metaMiniGameView.Content.Game.GetCurrentProjection();
            var centerProjection = new Vector2D((curerntProjection.X + curerntProjection.Right()) / 2f,
                (curerntProjection.Y + curerntProjection.Bottom()) / 2f);

            bigWinAnimation.Content.TransformModel.Position =
                _metaMiniGameView.ThrowableDicesRoot.CalculateWorldToLocal(centerProjection);
        }
    }
}
