using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    /// <summary>
    /// Moves reward views between two nodes and drives the hole effect that rewards fly into.
    /// </summary>
    internal interface IRewardMoveToNodeAnimator
    {
        /// <summary>
        /// Stops the hole effect after a delay unless stopToken cancels first.
        /// </summary>
        void StopHoleAfterDelay(CancellationToken stopToken);

        /// <summary>
        /// Overload for callers that build the reward view themselves; the factory runs per
        /// iteration and a failed OperationResult gives no view to move.
        /// </summary>
        Task<AbstractAction> AnimateAsync(
            [NotNull] Func<Task<Core.OperationResult<IContentView>>> rewardViewFactory,
            [NotNull] AbstractNode rewardStartPositionNode,
            [NotNull] AbstractNode rewardEndPositionNode,
            int iterationsCount,
            Func<IContentView, Vector2D, Vector2D, AbstractAction> moveActionFactory,
            CancellationToken cancellationToken
        );

        /// <summary>
        /// Анимирует полет награды, после окончания но показывает её
        /// Заканчивает на последней точке
        /// </summary>
        /// <param name="reward">модель награды</param>
        /// <param name="rewardStartPositionNode">точка награды в начале анимиации</param>
        /// <param name="rewardEndPositionNode">конечная точка анимации</param>
        /// <param name="iterationsCount">сколько раз спамить (минимум 1)</param>
        /// <param name="moveActionFactory">меняет перемещение во время полета</param>
        /// <param name="cancellationToken">прерывающий эффект</param>
        /// <returns></returns>
        Task<AbstractAction> AnimateAsync(
            [NotNull] RewardModel reward,
            [NotNull] AbstractNode rewardStartPositionNode,
            [NotNull] AbstractNode rewardEndPositionNode,
            int iterationsCount,
            Func<IContentView, Vector2D, Vector2D, AbstractAction> moveActionFactory,
            CancellationToken cancellationToken
        );
    }
}
