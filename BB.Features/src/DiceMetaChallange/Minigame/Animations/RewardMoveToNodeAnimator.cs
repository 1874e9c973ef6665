/*
 * Turns one reward into several copies that fly one after another from a start node to an end
 * node, for the hole and jackpot flyouts. All copy views are created up front, and each copy's
 * move starts on a staggered delay. Each copy is disposed when it lands and triggers the rewards
 * hole if the destination is the hole placeholder. Once every copy has landed, the hole is
 * scheduled to close after a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class RewardMoveToNodeAnimator : IRewardMoveToNodeAnimator
    {
        private const int TimeBetweenRewardFlyoutMs = 100;

        private const int HoleClosingDelayMs = 500;

        private readonly IDiceMetaMiniGameView _metaMiniGameView;

        private readonly IRewardViewFactory _rewardViewFactory;

        public RewardMoveToNodeAnimator(IDiceMetaMiniGameView metaMiniGameView, IRewardViewFactory rewardViewFactory)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardViewFactory = rewardViewFactory;
        }

        /// <summary>
        /// This is async void, so callers cannot await the close; it runs its own delayed action on
        /// FramePulse with stopToken passed through.
        /// </summary>
        public async void StopHoleAfterDelay(CancellationToken stopToken)
        {
            await ActionUtils.StartActionAsync(
                new Sequence(new EmptyIntervalAction(HoleClosingDelayMs), new FuncAction(() =>
                {
                    _metaMiniGameView.StopRewardsHole();
                }, true)),
                _metaMiniGameView.FramePulse,
                stopToken);
        }

        public async Task<AbstractAction> AnimateAsync(Func<Task<OperationResult<IContentView>>> rewardViewFactory,
            AbstractNode rewardStartPositionNode,
            AbstractNode rewardEndPositionNode,
            int iterationsCount,
            Func<IContentView, Vector2D, Vector2D, AbstractAction> moveActionFactory,
            CancellationToken cancellationToken)
        {
            void PlayHole()
            {
                // Reference check against the view's hole placeholder; any other destination, such
                // as the jackpot banner, skips the hole effect.
                if (rewardEndPositionNode == _metaMiniGameView.GetHolePlaceholder())
                {
                    _metaMiniGameView.PlayRewardsHole();
                }
            }

            void StopHole()
            {
                StopHoleAfterDelay(cancellationToken);
            }

            // The same factory is repeated once per copy, so each flying copy gets its own view; a
            // negative count makes Enumerable.Repeat throw.
            var transactions = Enumerable.Repeat(rewardViewFactory, iterationsCount).ToArray();

            OperationResult<IContentView[]> views =
                await TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, transactions);

            // On cancellation nothing flies, and an empty action is returned so callers can still
            // run the result.
            if (views.IsCancelled)
            {
                return EmptyAction.Instance;
            }

            var actions = new List<AbstractAction>(iterationsCount);

            // Both endpoints are resolved to world space once, here, so nodes that move later do
            // not change the flight path.
            Vector2D rewardStartPositionWorld =
                rewardStartPositionNode.Parent.CalculateLocalToWorld(rewardStartPositionNode.TransformModel.Position);

            Vector2D rewardEndPositionWorld = rewardEndPositionNode.TransformModel.WorldTransform.Position;

            for (int i = 0; i < iterationsCount; i++)
            {
                var view = views.Result[i];

                // A view with no size takes the start node's rectangle; a sized view is scaled to
                // fit it while keeping its aspect ratio.
                if (view.Content.BoundingRect.IsZero())
                {
                    view.Content.BoundingRect = rewardStartPositionNode.BoundingRect;
                }
                else
                {
                    view.Scale(rewardStartPositionNode, StretchMode.PreserveAspect);
                }

                // Copy i waits 100*i ms, so three copies leave at 0, 100 and 200 ms; each one
                // disposes its view and plays the hole right after its own move ends.
                var action = new Sequence(new EmptyIntervalAction(TimeBetweenRewardFlyoutMs * i),
                    moveActionFactory(view, rewardStartPositionWorld, rewardEndPositionWorld),
                    new FuncAction(() => { view.Dispose(); }, true),
                    new FuncAction(PlayHole, true));

                actions.Add(action);
            }

            // StopHole runs only after every copy's sequence has finished, and it only schedules
            // the close, which happens 500 ms later.
            return new Sequence(new Parallel(actions), new FuncAction(StopHole, true));
        }

        public Task<AbstractAction> AnimateAsync(RewardModel reward,
            AbstractNode rewardStartPositionNode,
            AbstractNode rewardEndPositionNode,
            int iterationsCount,
            Func<IContentView, Vector2D, Vector2D, AbstractAction> moveActionFactory,
            CancellationToken cancellationToken)
            => AnimateAsync(
                () => AsyncOps.TryOnBackgroundThread(() => { return _rewardViewFactory.Create(reward); },
                    cancellationToken),
                rewardStartPositionNode,
                rewardEndPositionNode,
                iterationsCount,
                moveActionFactory,
                cancellationToken);
    }
}
