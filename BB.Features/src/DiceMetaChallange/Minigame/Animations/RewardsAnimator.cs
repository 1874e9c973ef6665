/*
 * Animates a reward won on a board tile. An effect view appears on the tile, travels to a
 * destination node, lands, hides and is removed. When the effect view raises its flyout event,
 * copies of the reward are sent into the hole or through the dice points flyout. The views are
 * created, positioned and titled, and the event is wired, while the action is being built; the
 * visual steps run only when the caller runs the returned action. The hole and jackpot flyouts
 * share one move-to-node animator, while the dice points flyout gets its own, plus a progress bar
 * animator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class RewardsAnimator : IRewardsAnimator
    {
        private const int TimeBetweenRewardFlyoutMs = 100;
        private const int HoleClosingDelayMs = 500;

        private readonly IDiceMetaMiniGameView _metaMiniGameView;

        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        private readonly DicePointsFlyoutAnimator _dicePointsFlyoutAnimator;

        private readonly JackpotFlyoutAnimator _jackpotFlyoutAnimator;

        private readonly HoleFlyoutAnimator _holeFlyoutAnimator;

        /// <summary>
        /// Boost rewards fly out as a single copy whatever their amount; see
        /// CalculateNumberOfRewards.
        /// </summary>
        private static IReadOnlyList<RewardType> _boostTypes = new List<RewardType>()
        {
            RewardType.BoostDaubAlert,
            RewardType.BoostDoubleXp
        };
        
        public RewardsAnimator(IDiceMetaMiniGameView metaMiniGameView,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IDiceMetaViewsFactory diceMetaViewsFactory, 
            Func<IDiceMetaMiniGameView, IRewardMoveToNodeAnimator> rewardFromToNodeAnimatorFactory,
            Func<IDiceMetaMiniGameView, IProgressBarAnimator> progressbarAnimatorFactory,
            IDiceMetaSoundPlayer soundPlayer)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            // This instance is shared by the hole and jackpot flyouts; the factory is called a
            // second time below for the dice points flyout.
            var moveToNodeAnimator = rewardFromToNodeAnimatorFactory(_metaMiniGameView);
            _holeFlyoutAnimator = new HoleFlyoutAnimator(_metaMiniGameView, moveToNodeAnimator);
            _jackpotFlyoutAnimator = new JackpotFlyoutAnimator(metaMiniGameView, moveToNodeAnimator);
            _dicePointsFlyoutAnimator =
                new DicePointsFlyoutAnimator(
                    _metaMiniGameView, 
                    rewardFromToNodeAnimatorFactory(metaMiniGameView),
                    progressbarAnimatorFactory(metaMiniGameView),
                    diceMetaViewsFactory,
                    soundPlayer);
        }

        /// <summary>
        /// The effect lands on the placeholder that the effect view itself reports, and the copies
        /// go into the hole.
        /// </summary>
        public Task<AbstractAction> GetRewardAnimationActionOwnPlaceholderAsync(
            Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc, 
            Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc, 
            int tileNumber, 
            RewardModel rewardModel, 
            CancellationToken cancellationToken) =>
            GetRewardAnimationActionAsync(
                animationViewCreationFunc, 
                rewardViewCreationFunc, 
                tileNumber,
                rewardModel,
                v => _metaMiniGameView.GetRewardPlaceholder(v),
                _holeFlyoutAnimator,
                cancellationToken);
        
        /// <summary>
        /// Same as the own-placeholder variant, except the effect lands on the shared central
        /// placeholder.
        /// </summary>
        public Task<AbstractAction> GetRewardAnimationActionCentralPlaceholderAsync(
            Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc, 
            Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc, 
            int tileNumber, 
            RewardModel rewardModel, 
            CancellationToken cancellationToken) =>
            GetRewardAnimationActionAsync(
                animationViewCreationFunc, 
                rewardViewCreationFunc, 
                tileNumber,
                rewardModel,
                v => _metaMiniGameView.GetRewardsCentralPlaceholder(),
                _holeFlyoutAnimator,
                cancellationToken);

        /// <summary>
        /// Uses the central placeholder as the destination, but the copies are released through the
        /// dice points flyout instead of the hole.
        /// </summary>
        public Task<AbstractAction> GetDicePointsAnimationAsync(
            Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc, 
            Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc, 
            int tileNumber, 
            RewardModel rewardModel, 
            CancellationToken cancellationToken) =>
            GetRewardAnimationActionAsync(
                animationViewCreationFunc, 
                rewardViewCreationFunc, 
                tileNumber,
                rewardModel,
                v => _metaMiniGameView.GetRewardsCentralPlaceholder(),
                _dicePointsFlyoutAnimator,
                cancellationToken);

        /// <summary>
        /// A ready-to-run version of the delayed hole close, for callers that sequence it
        /// themselves: a 500 ms wait, then the hole stops.
        /// </summary>
        public AbstractAction GetStopHoleAnimationAction()
            => new Sequence(new EmptyIntervalAction(HoleClosingDelayMs), new FuncAction(() =>
            {
                _metaMiniGameView.StopRewardsHole();
            }, true));

        /// <summary>
        /// Sizes the flyout to the landing time left, one copy per 100 ms, kept between 1 and the
        /// reward amount (1 for boosts). Example: duration 1000 and elapsed 350 give 650 / 100 = 6,
        /// which an amount of 4 caps at 4; with 50 ms left the result is still 1.
        /// </summary>
        private static int CalculateNumberOfRewards(AbstractIntervalAction landAction, RewardModel rewardModel)
        {
            var timeBasedNumber = (int)(landAction.DurationInMilliseconds - landAction.ElapsedTime) / TimeBetweenRewardFlyoutMs;
            var constraintNumber = _boostTypes.Contains(rewardModel.Type) ? 1 : (int) rewardModel.Amount;
            return timeBasedNumber.Clamp(1, constraintNumber);
        }

        public Task<AbstractAction> GetToJackpotFlyoutActionAsync(RewardModel reward, AbstractNode rewardPositionNode, int iterationsCount, CancellationToken token) =>
            _jackpotFlyoutAnimator.FlyoutAsync(reward, rewardPositionNode, iterationsCount, token);

        public Task<AbstractAction> GetToHoleFlyoutActionAsync(RewardModel reward, AbstractNode rewardPositionNode, int iterationsCount, CancellationToken token) => 
            _holeFlyoutAnimator.FlyoutAsync(reward, rewardPositionNode, iterationsCount, token);

        private async Task<AbstractAction> GetRewardAnimationActionAsync(
            Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc, 
            Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc, 
            int tileNumber, 
            RewardModel rewardModel,
            Func<IAnimReward, AbstractNode> destinationNodeGetter,
            IRewardFlyoutAnimator flyoutAnimator,
            CancellationToken cancellationToken)
        {
            // Both views are created together; if cancelled, nothing is added to the scene and an
            // empty action is returned.
            var transactionsCreationResult =
                await TransactionsFacade.CreateAllOrDisposeAsync(animationViewCreationFunc, rewardViewCreationFunc, cancellationToken);

            if (transactionsCreationResult.IsCancelled)
            {
                return EmptyAction.Instance;
            }

            IAnimReward rewardEffectView = transactionsCreationResult.Result.Item1;
            IContentView rewardView = transactionsCreationResult.Result.Item2;

            // The destination is resolved now, before the effect view is in the scene; the
            // own-placeholder variant reads it from the effect view.
            var destinationNode = destinationNodeGetter(rewardEffectView);

            var tile = _metaMiniGameView.GetTile(tileNumber);

            // The effect view must be under ThrowableDicesRoot before its position is set, because
            // the tile's world position is converted into that root's local space.
            _metaMiniGameView.ThrowableDicesRoot.AddChild(rewardEffectView);

            rewardEffectView.Content.TransformModel.Position =
                _metaMiniGameView.ThrowableDicesRoot.CalculateWorldToLocal(tile.TransformModel.WorldTransform
                    .Position);
            // The reward picture fills the effect's placeholder, and this same placeholder is
            // later the start node of the flyout copies.
            rewardEffectView.RewardPlaceholder.AddWithScaling(rewardView, StretchMode.ScaleToFill);
            // Progress point rewards show their challenge points; every other type shows its plain
            // amount.
            long amount = rewardModel.Type == RewardType.DiceMetaChallengeProgressPoints
                ? rewardModel.Options.DiceMetaChallengeProgressPoints.Value
                : rewardModel.Amount;
            rewardEffectView.SetRewardTitle(_rewardDescriptionTextCreator.Create(
                rewardModel.Type,
                new Options
                {
                    Id = rewardModel.ItemId,
                    Amount = amount,
                    ExpirationTime = rewardModel.Amount
                },
                TextModes.HideAll));

            var moveAction = rewardEffectView.GetMoveAction();
            var landAction = rewardEffectView.GetLandAction();

            // When the event fires, the copy count is read from the land action's elapsed time at
            // that moment. The flyout is started on FramePulse on its own, so the returned
            // sequence does not wait for it.
            rewardEffectView.FlyOutPointActivated += async () =>
            {
                await ActionUtils.StartActionAsync(
                    await flyoutAnimator.FlyoutAsync(rewardModel, 
                        rewardEffectView.RewardPlaceholder, 
                        CalculateNumberOfRewards(landAction, rewardModel),
                        cancellationToken),
                    _metaMiniGameView.FramePulse,
                    cancellationToken);
            };

            // Appear; then the effect's own move played together with a straight move from the
            // tile to the destination over the same duration; then land, hide, and removal from
            // the root with removal exceptions suppressed.
            return new Sequence(rewardEffectView.GetAppearAction(),
                new Parallel(moveAction,
                    new LinearMoveFromToObjectAction(rewardEffectView.Content, tile, destinationNode,
                        moveAction.DurationInMilliseconds)),
                landAction,
                rewardEffectView.GetHideAction(),
                new FuncAction(() =>
                {
                    _metaMiniGameView.ThrowableDicesRoot.RemoveChild(rewardEffectView,
                        ComponentRemoveMode.SuppressExceptions);
                }, true));
        }
    }
}
