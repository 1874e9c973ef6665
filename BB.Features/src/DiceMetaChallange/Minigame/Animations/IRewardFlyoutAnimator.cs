using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    /// <summary>
    /// Flies a reward from a node on the board; the action ends with the reward shown at its last
    /// point.
    /// </summary>
    internal interface IRewardFlyoutAnimator
    {
        /// <summary>
        /// Анимирует полет награды, после окончания но показывает её
        /// Заканчивает на последней точке
        /// </summary>
        /// <param name="reward">модель награды</param>
        /// <param name="rewardPositionNode">точка награды в начале анимиации</param>
        /// <param name="iterationsCount">сколько раз спамить (минимум 1)</param>
        /// <param name="stopToken">прерывающий эффект</param>
        /// <returns></returns>
        Task<AbstractAction> FlyoutAsync(
            [NotNull] RewardModel reward,
            [NotNull] AbstractNode rewardPositionNode,
            int iterationsCount,
            CancellationToken stopToken
        );
    }
}
