/*
 * Board tile that awards dice points. When shown, it places a dice-points icon in the shared
 * rewards placeholder at this tile's world position. When the pin lands on it, it plays the
 * dice-points reward animation. If the points built from the minigame's dice change are positive,
 * it then runs a collect sequence that dispatches meta challenge points. The pin moves with the
 * jumping-on-cells strategy, and cancellation is checked between awaits so later steps are skipped
 * once the token fires.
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
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using BB.MonosyneExt.Actions;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class DicePointsTile : TileBase
    {
        private const string OnTileStepSoundId = "sound_bell_reward";
        private readonly IRewardsAnimator _rewardsAnimator;
        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IPinMovingStrategyFactory _pinMovingStrategyFactory;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        /// <summary>
        /// Same interface type as _diceMetaViewsFactory; this one supplies the dice-points reward
        /// view handed to the animator.
        /// </summary>
        private readonly IDiceMetaViewsFactory _diceMetaRewardsViewFactory;
        private readonly IRewardsDispatcher _rewardDispatcher;
        private readonly IDiceMetaInfoProvider _metaInfoProvider;

        public DicePointsTile(
            IRewardsAnimator rewardsAnimator, 
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IPinMovingStrategyFactory pinMovingStrategyFactory,
            IDiceMetaSoundPlayer diceMetaSoundPlayer,
            IDiceMetaViewsFactory diceMetaRewardsViewFactory,
            IRewardsDispatcher rewardDispatcher,
            IDiceMetaInfoProvider metaInfoProvider) 
            : base(tileModel)
        {
            _rewardsAnimator = rewardsAnimator;
            _metaMiniGameView = metaMiniGameView;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _pinMovingStrategyFactory = pinMovingStrategyFactory;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _diceMetaRewardsViewFactory = diceMetaRewardsViewFactory;
            _rewardDispatcher = rewardDispatcher;
            _metaInfoProvider = metaInfoProvider;
        }

        public override async Task OnShowAsync(CancellationToken cancellationToken)
        {
            await base.OnShowAsync(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
                return;

            var tileViewResult = await _diceMetaViewsFactory.CreateDicePointsIconViewAsync(cancellationToken);

            if (tileViewResult.IsCancelled)
                return;
            
            var tileView = tileViewResult.Result;
            // The tile's world position is converted into the placeholder's local space. The icon
            // then sits over its tile while being parented to the rewards placeholder rather than
            // to the tile.
            var itemPosition = _metaMiniGameView.GetTile(TileModel.TileIndex).TransformModel.WorldTransform.Position;
            tileView.Content.TransformModel.Position = _metaMiniGameView.GetRewardsPlaceholder().CalculateWorldToLocal(itemPosition);
            _metaMiniGameView.GetRewardsPlaceholder().AddChild(tileView);
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            await base.OnPinSteppedAsync(minigameModel, cancellationToken);

            if (!TileModel.ContainsReward || cancellationToken.IsCancellationRequested)
                return;

            // Takes the first processed reward of type DiceMetaChallengeProgressPoints.
            // FirstOrDefault yields null when there is none, and that null is passed on to the
            // animator.
            var processedReward = minigameModel.ProcessedRewards.FirstOrDefault(r => r.Type == RewardType.DiceMetaChallengeProgressPoints);
            // The big reward placeholder and the dice-points reward view are passed as factories
            // for the animator to create when needed.
            var rewardsAnimationAction = await _rewardsAnimator.GetDicePointsAnimationAsync(
                () => _diceMetaViewsFactory.CreateRewardBigAsync(cancellationToken),
                () => _diceMetaRewardsViewFactory.CreateDicePointsRewardViewAsync(cancellationToken),
                TileModel.TileIndex,
                processedReward,
                cancellationToken);

            if (cancellationToken.IsCancellationRequested)
                return;

            // The step sound fires once, just before the reward animation starts.
            _diceMetaSoundPlayer.PlaySound(OnTileStepSoundId);

            await ActionUtils.StartActionAsync(rewardsAnimationAction, _metaMiniGameView.FramePulse, cancellationToken);

            if (cancellationToken.IsCancellationRequested)
                return;

            // The dice-collect sequence runs only after the reward animation has finished and the
            // token is still live.
            await ActionUtils.StartActionAsync(GetDiceReceivedAction(minigameModel), _metaMiniGameView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// Always returns true, with a JumpingOnCells strategy from the factory.
        /// </summary>
        public override bool TryGetMovingStrategy(out IPinMovingStrategy strategy)
        {
            strategy = _pinMovingStrategyFactory.Create(PinMovingStrategyType.JumpingOnCells);
            return true;
        }

        /// <summary>
        /// Builds a MetaChallengePoints reward for the current meta challenge id, with item type
        /// Normal and minigameModel.DiceChange. With Points above zero, the steps run in order:
        /// darken the view, wait for the dice state "collect", blink the play button, dispatch the
        /// reward, and remove the darkening. Otherwise it returns EmptyAction.Instance, so a change
        /// yielding Points 0 shows and dispatches nothing.
        /// </summary>
        private AbstractAction GetDiceReceivedAction(DiceMetaMinigameModel minigameModel)
        {
            var reward = new RewardModel
            {
                Type = RewardType.MetaChallengePoints,
                Options = new RewardOptionsModel
                {
                    MetaChallenge = new MetaChallengeOptionsModel(_metaInfoProvider.MetaChallengeId, MetaChallenge.Common.Communication.Model.MetaChallengeItemType.Normal, minigameModel.DiceChange)
                }
            };

            // HideDarkenLayer is the last step, so the darkening stays up until after the reward
            // is dispatched.
            return reward.Options.MetaChallenge.Points > 0
                ? new Sequence(
                    new FuncAction(_metaMiniGameView.ShowDarkenLayer),
                    _metaMiniGameView.PoisonProgressComponent.DiceStates.ChangeStateAndWait("collect"),
                    new FuncAction(() => _metaMiniGameView.PlayButtonBlink()),
                    new FuncAction(() => _rewardDispatcher.Dispatch(reward)),
                    new FuncAction(_metaMiniGameView.HideDarkenLayer))
                : EmptyAction.Instance;
        }
    }
}
