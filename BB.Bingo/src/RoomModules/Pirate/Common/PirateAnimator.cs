/*
 * Builds and runs the pirate feature's node animations. The barrel flight only works out world
 * positions and a heading, then hands the flight to the barrel view. The reward trail returns an
 * unstarted action of staggered sequences that the caller runs. The summary small wins first
 * create a box view for every reward, then build one timed sequence per reward that moves it to an
 * announce slot and on to the summary, pairing its landing with the summary's accrual animation,
 * and run them together on the given frame pulse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    /// <summary>
    /// Plays the pirate feature's flights: a card's barrel to the feature bar, a trail of reward
    /// views between two points, and the mini-game's small wins into the round summary.
    /// </summary>
    internal class PirateAnimator : IPirateAnimator
    {
        /// <summary>
        /// Supplies the accrual animation played on the summary as each box lands.
        /// </summary>
        private readonly IRoundSummaryRewardsAnimationsFactory _summaryRewardsAnimationsFactory;
        private readonly IPirateViewsFactory _pirateViewsFactory;

        public PirateAnimator(IRoundSummaryRewardsAnimationsFactory summaryRewardsAnimationsFactory,
            IPirateViewsFactory pirateViewsFactory)
        {
            _summaryRewardsAnimationsFactory = summaryRewardsAnimationsFactory;
            _pirateViewsFactory = pirateViewsFactory;
        }

        /// <summary>
        /// The barrel flies from where it stands on the card to the target, its trail turned along
        /// the flight.
        /// </summary>
        public Task FlyBarrelAsync(IBingoCard bingoCard, IPirateBarrelCardProgressView barrelView, AbstractNode target,
            bool isSuper, CancellationToken cancellationToken)
        {
            // Positions are stored in parent space, so each point is converted through its own
            // parent into world space before the two can be compared.
            var from = barrelView.FlyingNode.Parent.CalculateLocalToWorld(barrelView.FlyingNode.TransformModel.Position);
            var to = target.Parent.CalculateLocalToWorld(target.TransformModel.Position);
            // Atan2 gives radians in the range -π to π, turned into degrees: from (0,0) to (10,10)
            // gives 45, to (-10,0) gives 180.
            var angle = (float)(Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI);

            return barrelView.FlyToAsync(from, to, angle, isSuper, cancellationToken);
        }

        /// <summary>
        /// Each reward view is added to the node and flies from one point to the other, the next
        /// one shiftMs later, and is removed when it lands.
        /// </summary>
        public AbstractAction GetRewardFlyAnimation(ContainerNode animationNode, IReadOnlyList<IContentView> rewards,
            Vector2D fromPosition, Vector2D toPosition, int durationMs, int shiftMs)
        {
            // Both ends are turned into the animation node's local space, because the rewards move
            // as its children.
            var from = animationNode.CalculateWorldToLocal(fromPosition);
            var to = animationNode.CalculateWorldToLocal(toPosition);

            // Each reward is added only when its delay ends; with three rewards and shiftMs 100
            // they start at 0, 100 and 200 ms, so the whole action lasts 200 + durationMs.
            return new Parallel(rewards.Select((reward, i) => (AbstractAction)new Sequence(
                new EmptyIntervalAction(shiftMs * i),
                new FuncAction(() => animationNode.AddChild(reward), applyStrongType: true),
                reward.Content.GetMoveAction(from, to, durationMs),
                new FuncAction(() => reward.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true))).ToArray());
        }

        /// <summary>
        /// Each reward's box comes out at its announce slot, one after another, then flies to the
        /// summary's component of its kind while the summary accrues it.
        /// </summary>
        public async Task FlySummarySmallWinRewardsAsync(IReadOnlyList<RewardModel> rewards, PirateMiniGameConfigModel config,
            IPirateRoundSummaryFlyRewardsComponent flyRewardsView, IRoundSummaryView roundSummaryView,
            RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token)
        {
            // Every box view is created before any animation starts, so the sequences below can
            // index rewardViews by the reward's position.
            var rewardViewsResult = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(token,
                UnitOfWork.TransactionFacadeHelper.WrapTasksWithFunc(
                    rewards.Select(r => _pirateViewsFactory.CreateSummaryRewardBoxViewAsync(r, token))));
            // A cancelled creation ends the method before anything is added to the scene.
            if (rewardViewsResult.IsCancelled)
            {
                return;
            }

            var rewardViews = rewardViewsResult.Result;
            var announcePlaceholder = flyRewardsView.AnnouncePlaceholder;
            var actions = new AbstractAction[rewards.Count];
            for (var i = 0; i < rewards.Count; i++)
            {
                var rewardView = rewardViews[i];
                // The slot depends on both the count and the index, so the layout is chosen for
                // how many rewards there are.
                var slot = flyRewardsView.GetFlyRewardsPlaceholder(rewards.Count, i);
                // The slot's world position is taken through its parent and brought into the
                // announce placeholder's space, where the box moves.
                var slotPosition = announcePlaceholder.CalculateWorldToLocal(slot.Parent.CalculateLocalToWorld(slot.TransformModel.Position));
                // The target is the summary component for this reward's type; RewardPosition is
                // converted as a world position.
                var targetPosition = announcePlaceholder.CalculateWorldToLocal(roundSummaryView.GetComponent(rewards[i].Type).RewardPosition);

                // A reward with no accrual animation gets EmptyAction, so its sequence still hides
                // and disposes the box on time.
                if (!_summaryRewardsAnimationsFactory.TryCreateAccruedRewardAnimation(rewards[i], roundSummaryView, roundSummaryContext, out var accrualAction))
                {
                    accrualAction = EmptyAction.Instance;
                }

                // With SummaryRewardFlyOutDelayMs 200 the third reward waits 400 ms, then flies
                // out to its slot, waits SummaryAnnouncesDelayMs, moves to the summary in
                // SummaryAnnounceAnimationTimeMs, hides during accrual and is disposed.
                actions[i] = new Sequence(
                    new EmptyIntervalAction(config.SummaryRewardFlyOutDelayMs * i),
                    new FuncAction(() => announcePlaceholder.AddChild(rewardView), applyStrongType: true),
                    new Parallel(
                        rewardView.Content.GetMoveAction(rewardView.Content.TransformModel.Position, slotPosition, config.SummaryAnnounceAnimationTimeMs),
                        rewardView.GetFlyOutAction()),
                    new EmptyIntervalAction(config.SummaryAnnouncesDelayMs),
                    rewardView.Content.GetMoveAction(slotPosition, targetPosition, config.SummaryAnnounceAnimationTimeMs),
                    new Parallel(rewardView.GetHideAction(), accrualAction),
                    new FuncAction(() => rewardView.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true));
            }

            // All sequences run together on the frame pulse; the method finishes only once this
            // combined action ends.
            await new Parallel(actions).StartActionAsync(framePulse, token);
        }
    }
}
