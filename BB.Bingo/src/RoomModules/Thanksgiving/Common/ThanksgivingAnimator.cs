/*
 * Plays the thanksgiving round summary's reward animations. Each method first loads one view per
 * reward through the views factory and awaits the whole batch as one result. If that batch is
 * cancelled, it returns before anything is parented or animated. Otherwise it builds one action
 * sequence per reward and runs all of them at once inside a single Parallel on the given frame
 * pulse. The only stagger comes from each sequence's leading delay. A reward's accrual into the
 * summary runs alongside the hiding of its view, and every view removes and disposes itself as the
 * last step of its own sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;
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

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    /// <summary>
    /// Flies the summary's milestone rewards: each reward comes out at its announce slot, one after
    /// another (SummaryRewardFlyOutDelayMs apart), waits SummaryAnnouncesDelayMs, then flies to the
    /// summary's component of its kind while the summary accrues it, as the horse race's rewards do.
    /// The additional rewards come out at the view's additional reward place.
    /// </summary>
    internal class ThanksgivingAnimator : IThanksgivingAnimator
    {
        /// <summary>
        /// Supplies the summary's accrual animation for a reward, when there is one; see AccrualOf.
        /// </summary>
        private readonly IRoundSummaryRewardsAnimationsFactory _summaryRewardsAnimationsFactory;
        /// <summary>
        /// Creates the box and row views, one per reward, that these animations move.
        /// </summary>
        private readonly IThanksgivingViewsFactory _viewsFactory;

        public ThanksgivingAnimator(IRoundSummaryRewardsAnimationsFactory summaryRewardsAnimationsFactory,
            IThanksgivingViewsFactory viewsFactory)
        {
            _summaryRewardsAnimationsFactory = summaryRewardsAnimationsFactory;
            _viewsFactory = viewsFactory;
        }

        /// <summary>
        /// Main and additional rewards are loaded as one batch, main first, so box index i maps
        /// back to its reward by position. For example, with 3 main and 2 additional rewards, box 4
        /// is additionalRewards[4 - 3] = additionalRewards[1]. It starts 4 ×
        /// SummaryRewardFlyOutDelayMs after box 0, because additional boxes share the same
        /// index-based delay.
        /// </summary>
        public async Task FlySummaryOrdinalRewardsAsync(IReadOnlyList<RewardModel> mainRewards, IReadOnlyList<RewardModel> additionalRewards,
            ThanksgivingConfig config, IThanksgivingSummaryProgressView progressView, IRoundSummaryView roundSummaryView,
            RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token)
        {
            var boxes = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(token,
                UnitOfWork.TransactionFacadeHelper.WrapTasksWithFunc(
                    mainRewards.Concat(additionalRewards).Select(r => _viewsFactory.CreateSummaryRewardBoxViewAsync(r, token))));
            // A cancelled batch yields no boxes to clean up here, so the method just returns.
            if (boxes.IsCancelled)
            {
                return;
            }

            var actions = new List<AbstractAction>();
            // Boxes come back in the same order as the Concat above, which the index arithmetic
            // below relies on.
            for (var i = 0; i < boxes.Result.Length; i++)
            {
                var box = boxes.Result[i];
                var isMain = i < mainRewards.Count;
                var reward = isMain ? mainRewards[i] : additionalRewards[i - mainRewards.Count];
                // Main boxes appear at AnnouncePlaceholder. Additional boxes appear at the
                // additional-reward placeholder.
                var placeholder = isMain ? progressView.AnnouncePlaceholder : progressView.AnnounceAdditionalRewardPlaceholder;
                // A main box's slot is slot i out of mainRewards.Count, so the view can lay out
                // its slots by how many rewards there are. An additional box uses its placeholder
                // as its own slot, so LocalOf resolves to that placeholder's origin in its own
                // space.
                var slot = isMain ? progressView.GetRewardPlaceholder(mainRewards.Count, i) : placeholder;

                // The box is parented only after its delay, so it stays off screen until its turn.
                // Both move targets are in the placeholder's local space because the box is that
                // placeholder's child. The summary component's RewardPosition is a world position,
                // so it is converted here. The box hides while the accrual plays, then it is
                // removed with Dispose.
                actions.Add(new Sequence(
                    new EmptyIntervalAction(config.SummaryRewardFlyOutDelayMs * i),
                    new FuncAction(() => placeholder.AddChild(box), applyStrongType: true),
                    new Parallel(
                        box.Content.GetMoveAction(box.Content.TransformModel.Position, LocalOf(placeholder, slot), config.SummaryAnnounceAnimationTimeMs),
                        box.GetBoxFlyOutAction()),
                    new EmptyIntervalAction(config.SummaryAnnouncesDelayMs),
                    box.Content.GetMoveAction(LocalOf(placeholder, slot), placeholder.CalculateWorldToLocal(roundSummaryView.GetComponent(reward.Type).RewardPosition),
                        config.SummaryAnnounceAnimationTimeMs),
                    new Parallel(box.GetBoxHideAction(), AccrualOf(reward, roundSummaryView, roundSummaryContext)),
                    new FuncAction(() => box.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true)));
            }

            // Starts every reward's sequence at once and awaits them as one action.
            await new Parallel(actions.ToArray()).StartActionAsync(framePulse, token);
        }

        /// <summary>
        /// The grand milestone's rewards come as rows at the view's slots, then fly to the
        /// summary; an additional reward shows at its own row and hides with them.
        /// </summary>
        public async Task FlySummaryRowRewardsAsync(IReadOnlyList<RewardModel> mainRewards, IReadOnlyList<RewardModel> additionalRewards,
            ThanksgivingConfig config, IThanksgivingSummaryGrandMilestoneRewardsView grandRewardsView, IRoundSummaryView roundSummaryView,
            RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token)
        {
            // Main rows and additional rows load as two separate batches. Because of that, a
            // cancelled second batch still leaves the first batch's rows in hand.
            var rows = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(token,
                UnitOfWork.TransactionFacadeHelper.WrapTasksWithFunc(
                    mainRewards.Select(r => _viewsFactory.CreateSummaryRowRewardViewAsync(r, token))));
            if (rows.IsCancelled)
            {
                return;
            }

            var additionalRows = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(token,
                UnitOfWork.TransactionFacadeHelper.WrapTasksWithFunc(
                    additionalRewards.Select(r => _viewsFactory.CreateSummaryRowAdditionalRewardViewAsync(r, token))));
            if (additionalRows.IsCancelled)
            {
                // These rows were created but never parented, so they are disposed directly rather
                // than through RemoveFromParent.
                foreach (var row in rows.Result)
                {
                    row.Dispose();
                }
                return;
            }

            // Only the additional rows use the announce placeholder. Main rows are parented to
            // their own slot.
            var placeholder = grandRewardsView.AnnouncePlaceholder;
            var actions = new List<AbstractAction>();
            for (var i = 0; i < rows.Result.Length; i++)
            {
                var row = rows.Result[i];
                var reward = mainRewards[i];
                // Slot i out of mainRewards.Count, as in the box path.
                var slot = grandRewardsView.GetRewardPlaceholder(mainRewards.Count, i);
                // Unlike the box path, the row goes straight into its slot and performs its own
                // flight to the summary component's RewardPosition. Its reward hides during the
                // accrual, and only after that does the row itself hide.
                actions.Add(new Sequence(
                    new EmptyIntervalAction(config.SummaryRewardFlyOutDelayMs * i),
                    new FuncAction(() => { slot.AddChild(row); }, applyStrongType: true),
                    row.GetShowRowAction(),
                    new EmptyIntervalAction(config.SummaryAnnouncesDelayMs),
                    row.GetFlyRewardAction(roundSummaryView.GetComponent(reward.Type).RewardPosition, config.SummaryAnnounceAnimationTimeMs),
                    new Parallel(row.GetHideRewardAction(), AccrualOf(reward, roundSummaryView, roundSummaryContext)),
                    row.GetHideRowAction(),
                    new FuncAction(() => row.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true)));
            }

            // Additional rows have no leading delay. They show at once, next to the first main
            // row, hold for SummaryAnnouncesDelayMs, then hide without any accrual.
            foreach (var additionalRow in additionalRows.Result)
            {
                actions.Add(new Sequence(
                    new FuncAction(() => placeholder.AddChild(additionalRow), applyStrongType: true),
                    additionalRow.GetShowAction(),
                    new EmptyIntervalAction(config.SummaryAnnouncesDelayMs),
                    additionalRow.GetHideAction(),
                    new FuncAction(() => additionalRow.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true)));
            }

            // Main and additional sequences all start together, so the method returns only once
            // the Parallel as a whole has finished.
            await new Parallel(actions.ToArray()).StartActionAsync(framePulse, token);
        }

        /// <summary>
        /// Falls back to EmptyAction.Instance when the factory makes no accrual animation for the
        /// reward. In that case the Parallel it joins is carried by the hide action alone.
        /// </summary>
        private AbstractAction AccrualOf(RewardModel reward, IRoundSummaryView roundSummaryView, RoundSummaryContext context) =>
            _summaryRewardsAnimationsFactory.TryCreateAccruedRewardAnimation(reward, roundSummaryView, context, out var action)
                ? action
                : EmptyAction.Instance;

        /// <summary>
        /// Takes the slot's position from its parent's space into world space, then into the
        /// placeholder's space. This lets a slot under a different parent serve as a move target
        /// for a child of the placeholder.
        /// </summary>
        private static Vector2D LocalOf(ContainerNode placeholder, AbstractNode slot) =>
            placeholder.CalculateWorldToLocal(slot.Parent.CalculateLocalToWorld(slot.TransformModel.Position));
    }
}
