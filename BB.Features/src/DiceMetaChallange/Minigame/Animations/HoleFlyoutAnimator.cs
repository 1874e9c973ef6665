/*
 * Sends reward copies flying into the minigame's rewards hole. It gives the shared move-to-node
 * animator the view's hole placeholder as the destination, plus a factory for each copy's move
 * action. The shared animator compares its end node with GetHolePlaceholder(), so choosing that
 * node here is what makes the hole effect play as the copies land.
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
    internal class HoleFlyoutAnimator : IRewardFlyoutAnimator
    {
        private readonly IDiceMetaMiniGameView _metaMiniGameView;

        private readonly IRewardMoveToNodeAnimator _rewardMoveToNodeAnimator;

        public HoleFlyoutAnimator(IDiceMetaMiniGameView metaMiniGameView, IRewardMoveToNodeAnimator rewardMoveToNodeAnimator)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardMoveToNodeAnimator = rewardMoveToNodeAnimator;
        }

        public Task<AbstractAction> FlyoutAsync(RewardModel reward, AbstractNode rewardPositionNode, int iterationsCount, CancellationToken stopToken)
            => _rewardMoveToNodeAnimator.AnimateAsync(reward,
                rewardPositionNode,
                _metaMiniGameView.GetHolePlaceholder(),
                iterationsCount,
                GetMoveActionFactory,
                stopToken);

        /// <summary>
        /// Called once per reward copy with world-space start and end points; every move runs under
        /// ThrowableDicesRoot with the same fixed settings, and the narrower return type still fits
        /// the factory delegate.
        /// </summary>
        private RewardToPointMoveAction GetMoveActionFactory(IContentView view, Vector2D startPosition, Vector2D endPosition)
            => new RewardToPointMoveAction(_metaMiniGameView.ThrowableDicesRoot,
                view.Content,
                startPosition,
                endPosition,
                0.2f,
                true,
                true);
    }
}
