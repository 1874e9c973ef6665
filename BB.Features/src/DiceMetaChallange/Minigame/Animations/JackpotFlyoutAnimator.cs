/*
 * Sends reward copies flying to the jackpot banner by reusing the shared move-to-node animator,
 * with the banner's reward node as the destination and the same per-copy move action as the hole
 * flyout. That animator plays the hole effect only when the end node is the hole placeholder, so
 * here it plays only if the banner node is that same placeholder.
 */
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class JackpotFlyoutAnimator : IRewardFlyoutAnimator
    {
        private readonly IDiceMetaMiniGameView _metaMiniGameView;

        private readonly IRewardMoveToNodeAnimator _rewardMoveToNodeAnimator;

        public JackpotFlyoutAnimator(IDiceMetaMiniGameView metaMiniGameView, IRewardMoveToNodeAnimator rewardMoveToNodeAnimator)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardMoveToNodeAnimator = rewardMoveToNodeAnimator;
        }

        /// <summary>
        /// The banner node is read from JackpotBannerView on each call rather than cached.
        /// </summary>
        public Task<AbstractAction> FlyoutAsync(RewardModel reward, AbstractNode rewardPositionNode, int iterationsCount, CancellationToken stopToken)
            => _rewardMoveToNodeAnimator.AnimateAsync(reward,
                rewardPositionNode,
                _metaMiniGameView.JackpotBannerView.GetBannerRewardNode(),
                iterationsCount,
                GetMoveActionFactory,
                stopToken);

        private AbstractAction GetMoveActionFactory(IContentView view, Vector2D startPosition, Vector2D endPosition)
            => new RewardToPointMoveAction(_metaMiniGameView.ThrowableDicesRoot,
                view.Content,
                startPosition,
                endPosition,
                0.2f,
                true,
                true);
    }
}
