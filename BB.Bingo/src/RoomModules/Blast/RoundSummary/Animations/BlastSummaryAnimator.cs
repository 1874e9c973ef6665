/*
 * Animates the blast round summary's progress bar. When bars were completed, the factory creates
 * one item view per bar; the summary view holds these views between SetItemViews and
 * ClearItemViews while they fly in parallel, staggered actions toward the extra-pick balance, and
 * the bar then climbs again from zero.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Blast.Common;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Bingo.RoomModules.Blast.RoundSummary.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Blast.RoundSummary.Animations
{
    internal class BlastSummaryAnimator : IBlastSummaryAnimator
    {
        private readonly IBlastViewsFactory _blastViewsFactory;

        public BlastSummaryAnimator(IBlastViewsFactory blastViewsFactory)
        {
            _blastViewsFactory = blastViewsFactory;
        }

        /// <summary>
        /// A round that completed bars fills the bar, flies one item per completed bar to the
        /// extra pick balance and counts it up, then the bar starts again from 0; every round ends
        /// with the bar at its new progress.
        /// </summary>
        public async Task AnimateProgressBarAsync(IBlastSummaryAnimView summaryView, BlastRoundModel roundModel,
            BlastConfigModel configModel, IFramePulse framePulse, CancellationToken cancellationToken)
        {
            // Stays null when no bar was completed, so the closing increase is given no start
            // value; it is set to 0 only after a full bar has been turned into flights.
            int? startValue = null;
            if (roundModel.CompletedBarCount > 0)
            {
                await summaryView.GetIncreaseAction(summaryView.ProgressMaxValue, configModel.ProgressDurationMs, true)
                    .StartActionAsync(framePulse, cancellationToken);

                var itemViewsResult = await _blastViewsFactory.CreateRoundSummaryItemViewsAsync(roundModel.CompletedBarCount, cancellationToken);
                // A cancelled creation returns before the closing increase, so the bar is left at
                // its maximum.
                if (itemViewsResult.IsCancelled)
                {
                    return;
                }

                var itemViews = itemViewsResult.Result;
                summaryView.SetItemViews(itemViews);
                await new Parallel(GetFlyActions(summaryView, roundModel, configModel, itemViews))
                    .StartActionAsync(framePulse, cancellationToken);
                summaryView.ClearItemViews(itemViews);
                // For example, with one completed bar and a new progress of 30, the bar fills to
                // its maximum, one item flies, and the bar then animates from 0 to 30.
                startValue = 0;
            }

            await summaryView.GetIncreaseAction(roundModel.NewProgressValue, configModel.ProgressDurationMs, true, startValue)
                .StartActionAsync(framePulse, cancellationToken);
        }

        /// <summary>
        /// Item flights start DelayBetweenItemFlyingMs apart; once the last has landed the balance
        /// shows the extra picks won and counts from the old balance to the new one.
        /// </summary>
        private static List<AbstractAction> GetFlyActions(IBlastSummaryAnimView summaryView, BlastRoundModel roundModel,
            BlastConfigModel configModel, IBlastSummaryItemView[] itemViews)
        {
            var actions = new List<AbstractAction>();
            var offsetMs = 0f;
            foreach (var itemView in itemViews)
            {
                // Each flight waits for its offset and then flies: the first starts at 0 ms, the
                // second one gap later, and so on.
                actions.Add(new Sequence(new EmptyIntervalAction(offsetMs), itemView.GetFlyAction()));
                offsetMs += configModel.DelayBetweenItemFlyingMs;
            }

            // This is when the last flight lands. With 3 items and a 100 ms gap, offsetMs ends at
            // 300, so the last flight starts at 200; if it lasts 500 ms, the balance animation
            // begins at 700. The line reads the last item, so the array must hold at least one;
            // the caller only reaches this code when CompletedBarCount is above 0.
            var landedMs = offsetMs - configModel.DelayBetweenItemFlyingMs + itemViews[itemViews.Length - 1].FlyDurationMs;
            actions.Add(new Sequence(
                new EmptyIntervalAction(landedMs),
                new Parallel(
                    summaryView.GetIndicateBalanceAction(roundModel.NewExtraPickBalance - roundModel.OldExtraPickBalance),
                    new AnimateTextLabelIntValueAction(summaryView.BalanceTextNode,
                        roundModel.OldExtraPickBalance,
                        roundModel.NewExtraPickBalance,
                        configModel.IncreaseDurationMs,
                        MathHelper.LinearIntInterpolationDelegate))));
            return actions;
        }
    }
}
