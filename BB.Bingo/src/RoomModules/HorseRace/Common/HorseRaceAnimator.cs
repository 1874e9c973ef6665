/*
 * Plays the horse-race reward animations on the round summary and the mask fly before a round. For
 * summary rewards, one reward box view is created per reward. If that creation is cancelled,
 * nothing is animated. Otherwise each box gets a staggered sequence: it flies out to an announce
 * slot in the chosen placeholder, waits, moves to its final target, hides alongside an optional
 * token animation, and is then disposed. All per-reward sequences run together in one Parallel
 * driven by the frame pulse and the cancellation token. The pre-round mask fly is handed to the
 * shared item fly animator.
 */
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using System.Linq;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    internal class HorseRaceAnimator : IHorseRaceAnimator
    {
        /// <summary>
        /// Supplies the optional accrued-token animation that plays while each reward box hides.
        /// </summary>
        private readonly IRoundSummaryRewardsAnimationsFactory _summaryRewardsAnimationsFactory;
        private readonly IHorseRaceViewsFactory _horseRaceViewsFactory;
        private readonly IItemFlyAnimator _flyAnimator;

        public HorseRaceAnimator(IRoundSummaryRewardsAnimationsFactory summaryRewardsAnimationsFactory,
                                 IHorseRaceViewsFactory horseRaceViewsFactory,
                                 IItemFlyAnimator flyAnimator)
        {
            _summaryRewardsAnimationsFactory = summaryRewardsAnimationsFactory;
            _horseRaceViewsFactory = horseRaceViewsFactory;
            _flyAnimator = flyAnimator;
        }

        /// <summary>
        /// Flies rewards into the milestones container's main announce placeholder. It matches the
        /// additional-rewards variant except for that node.
        /// </summary>
        public Task FlySummaryGeneralRewardsAsync(IReadOnlyList<Features.Models.Rewards.RewardModel> rewards,
                                                  HorseRaceConfig config,
                                                  IHorseRaceSummaryMilestonesContainerView milestonesContainerView,
                                                  IRoundSummaryView roundSummaryView,
                                                  RoundSummaryContext roundSummaryContext,
                                                  IFramePulse framePulse,
                                                  CancellationToken token)
        {
            return FlySummaryRewardsAsync(rewards, config, milestonesContainerView, milestonesContainerView.AnnouncePlaceholder, roundSummaryView, roundSummaryContext, framePulse, token);
        }

        /// <summary>
        /// Same flow as the general variant, but the boxes are parented to and positioned in the
        /// additional-reward announce placeholder.
        /// </summary>
        public Task FlySummaryAdditionalRewardsAsync(IReadOnlyList<Features.Models.Rewards.RewardModel> rewards,
                                                     HorseRaceConfig config,
                                                     IHorseRaceSummaryMilestonesContainerView milestonesContainerView,
                                                     IRoundSummaryView roundSummaryView,
                                                     RoundSummaryContext roundSummaryContext,
                                                     IFramePulse framePulse,
                                                     CancellationToken token)
        {
            return FlySummaryRewardsAsync(rewards, config, milestonesContainerView, milestonesContainerView.AnnounceAdditionalRewardPlaceholder, roundSummaryView, roundSummaryContext, framePulse, token);
        }

        private async Task FlySummaryRewardsAsync(IReadOnlyList<Features.Models.Rewards.RewardModel> rewards,
                                            HorseRaceConfig config,
                                            IHorseRaceSummaryMilestonesContainerView milestonesContainerView,
                                            ContainerNode announcePlaceholder,
                                            IRoundSummaryView roundSummaryView,
                                            RoundSummaryContext roundSummaryContext,
                                            IFramePulse framePulse,
                                            CancellationToken token)
        {
            // Views are created before any animation starts. A cancelled creation returns quietly,
            // so no partial set is ever animated.
            var rewardViewsResult = await CreateRewardViewsAsync(rewards, token);
            if (rewardViewsResult.IsCancelled)
            {
                return;
            }

            // rewardViews is indexed in step with rewards, since the creation tasks are built from
            // rewards in order.
            var rewardViews = rewardViewsResult.Result;

            // Announce slots are looked up by total count and index, so the container can arrange
            // slots differently per count. The world position is later converted into the
            // placeholder's local space.
            Vector2D GetTargetAnnounceUiPosition(int rewardsTotalAmount, int index)
            {
                return milestonesContainerView.GetRewardPlaceholder(rewardsTotalAmount, index).TransformModel.WorldTransform.Position;
            }

            // Counts the rewards flagged IsCoreBet. The final move shifts non-core slot indexes
            // down by this count and shrinks the total by it. For example, with 5 rewards of which
            // 2 are core-bet, the reward at i = 3 goes to slot 1 of 3.
            var coreBetRewardsAmount = rewards.Count(r => r.IsCoreBet);

            var actions = new AbstractAction[rewards.Count];
            for (var i = 0; i < rewards.Count; i++)
            {
                var rewardView = rewardViews[i];
                var targetAnnounceUiPosition = GetTargetAnnounceUiPosition(rewardViews.Length, i);
                var targetAnnounceLocalPosition = announcePlaceholder.CalculateWorldToLocal(targetAnnounceUiPosition);

                // Rewards without an accrued-token animation get EmptyAction, so the closing
                // Parallel always has two members.
                if (!_summaryRewardsAnimationsFactory.TryCreateAccruedRewardAnimation(rewards[i], roundSummaryView, roundSummaryContext, out var tokenAnimationAction))
                {
                    tokenAnimationAction = EmptyAction.Instance;
                }

                // Balls, CreditMoney and Cards rewards land on the matching summary component's
                // reward position. Every other type lands on a milestone reward slot.
                Vector2D GetRewardTargetPosition(Features.Models.Rewards.RewardType type, int totalAmount, int index)
                {
                    if (IsCoreBetReward(type))
                    {
                        return roundSummaryView.GetComponent(type).RewardPosition;
                    }
                    else
                    {
                        return GetTargetAnnounceUiPosition(totalAmount, index);
                    }

                    bool IsCoreBetReward(Features.Models.Rewards.RewardType type) => type == Features.Models.Rewards.RewardType.Balls ||
                                                                                        type == Features.Models.Rewards.RewardType.CreditMoney ||
                                                                                        type == Features.Models.Rewards.RewardType.Cards;
                }

                // Timeline per reward: wait SummaryRewardFlyOutDelayMs × i, attach the box, then
                // fly it out while moving it to its announce slot. Next, wait
                // SummaryAnnouncesDelayMs plus the same stagger again and move the box to its
                // final target. Finally, hide it while the token animation runs, then dispose it.
                // With a 100 ms stagger, reward 2 appears after 200 ms and rests 200 ms longer
                // than reward 0 beyond the shared delay.
                actions[i] = new Sequence(
                    new EmptyIntervalAction(config.SummaryRewardFlyOutDelayMs * i),
                    new FuncAction(() => announcePlaceholder.AddChild(rewardView), applyStrongType: true),
                    new Parallel(
                        ActionHelpers.GetMoveAction(rewardView.Content, rewardView.Content.TransformModel.Position, targetAnnounceLocalPosition, config.SummaryAnnounceAnimationTimeMs),
                        rewardView.GetFlyOutAction()
                    ),
                    new EmptyIntervalAction(config.SummaryAnnouncesDelayMs + (config.SummaryRewardFlyOutDelayMs * i)),
                    ActionHelpers.GetMoveAction(rewardView.Content, announcePlaceholder.CalculateWorldToLocal(targetAnnounceUiPosition), announcePlaceholder.CalculateWorldToLocal(GetRewardTargetPosition(rewards[i].Type, rewards.Count - coreBetRewardsAmount, i - coreBetRewardsAmount)), config.SummaryAnnounceAnimationTimeMs),
                    new Parallel(
                        rewardView.GetHideAction(),
                        tokenAnimationAction
                    ),
                    new FuncAction(() => rewardView.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true)
                );
            }

            // All sequences start at once. The stagger comes only from each sequence's leading
            // delay, and the token cancels the whole group.
            await new Parallel(actions).StartActionAsync(framePulse, token);
        }

        /// <summary>
        /// Flies the user mask from the BFF bundle target to the milestone progress mask target at
        /// unit scale. The duration comes from the fly view, and UserIconNode is passed as the node
        /// argument.
        /// </summary>
        public Task FlyPreRoundParticipantMaskAsync(IHorseRacePreRoundUserParticipantMaskFlyItemView maskFlyItemView,
                                                    Bff.IHorseRaceBffOverCardSelectionView bffOverCardSelectionView,
                                                    IHorseRacePreRoundWidgetView widgetView,
                                                    IFramePulse framePulse, CancellationToken token)
        {
            var flyItemAnimationParameters = new ItemFlyAnimationParameters(bffOverCardSelectionView.CalculateBffBundleTargetWorldPosition(),
                                                                            widgetView.MilestoneProgressComponent.CalculateFlyMaskTargetWorldPosition(),
                                                                            maskFlyItemView.FlyItemDurationMs,
                                                                            Vector2D.One,
                                                                            null);

            return _flyAnimator.PlayFlyAnimationAsync(widgetView.MilestoneProgressComponent.UserIconNode, maskFlyItemView, flyItemAnimationParameters, token);
        }

        /// <summary>
        /// Starts one view-creation task per reward, in reward order. These are combined through
        /// the transactions facade into a single OperationResult, and the caller checks its
        /// IsCancelled flag before reading Result.
        /// </summary>
        private Task<OperationResult<IHorseRaceSummaryRewardBoxView[]>> CreateRewardViewsAsync(IReadOnlyList<Features.Models.Rewards.RewardModel> rewards, CancellationToken token)
        {
            var tasks = UnitOfWork.TransactionFacadeHelper.WrapTasksWithFunc(
              rewards.Select(r => _horseRaceViewsFactory.CreateSummaryRewardBoxViewAsync(r, token))
            );

            return UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(token, tasks);
        }
    }
}
