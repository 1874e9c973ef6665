/*
 * Builds reward animation actions asynchronously, each returning an AbstractAction. Three builders
 * take factories for an IAnimReward animation view and a reward content view, plus a tile number
 * and a RewardModel. Two builders create flyouts from a reward and a position node, one toward the
 * jackpot and one toward the hole. One synchronous method returns the action that stops the hole
 * animation. Every async builder takes a CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using JetBrains.Annotations;
using Monosyne.Actions;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal interface IRewardsAnimator
    {
        /// <summary>
        /// Takes creation funcs rather than ready views. View creation, which yields an
        /// OperationResult, therefore happens inside the animator.
        /// </summary>
        Task<AbstractAction> GetRewardAnimationActionOwnPlaceholderAsync(
            [NotNull] Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc,
            [NotNull] Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc,
            int tileNumber,
            [NotNull] RewardModel rewardModel,
            CancellationToken token
        );

        /// <summary>
        /// Has the same signature as the own-placeholder variant; only the placeholder it targets
        /// differs.
        /// </summary>
        Task<AbstractAction> GetRewardAnimationActionCentralPlaceholderAsync(
            [NotNull] Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc,
            [NotNull] Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc,
            int tileNumber,
            [NotNull] RewardModel rewardModel,
            CancellationToken token
        );

        Task<AbstractAction> GetDicePointsAnimationAsync(
            [NotNull] Func<Task<Core.OperationResult<IAnimReward>>> animationViewCreationFunc,
            [NotNull] Func<Task<Core.OperationResult<IContentView>>> rewardViewCreationFunc,
            int tileNumber,
            [NotNull] RewardModel rewardModel,
            CancellationToken token
        );

        /// <summary>
        /// iterationsCount sets how many times the reward is sent in the flyout.
        /// </summary>
        Task<AbstractAction> GetToJackpotFlyoutActionAsync(
            [NotNull] RewardModel reward,
            [NotNull] Monosyne.Scene.V3.AbstractNode rewardPositionNode,
            int iterationsCount,
            CancellationToken token
        );

        Task<AbstractAction> GetToHoleFlyoutActionAsync(
            [NotNull] RewardModel reward,
            [NotNull] Monosyne.Scene.V3.AbstractNode rewardPositionNode,
            int iterationsCount,
            CancellationToken token
        );

        /// <summary>
        /// Synchronous and with no token, unlike the hole flyout builder, so the stop action can be
        /// obtained at any point.
        /// </summary>
        AbstractAction GetStopHoleAnimationAction();
    }
}
