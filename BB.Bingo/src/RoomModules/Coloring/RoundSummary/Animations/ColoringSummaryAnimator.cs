/*
 * Plays the coloring part of the round summary. It creates one item view per completed bar and
 * puts each into the view's placeholder with the items-per-bar count. It then runs several tracks
 * in parallel: the progress animation, the item flights staggered in time, the counter animation
 * with its rising balance, and the flying won-items counter. The item views are removed from the
 * placeholder once the combined action finishes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Bingo.RoomModules.Coloring.Common;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Views;
using BB.Utils;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Animations
{
    internal class ColoringSummaryAnimator : IColoringSummaryAnimator
    {
        private readonly IColoringViewsFactory _coloringViewsFactory;

        public ColoringSummaryAnimator(IColoringViewsFactory coloringViewsFactory)
        {
            _coloringViewsFactory = coloringViewsFactory;
        }

        public async Task AnimateRoundSummaryAsync(IColoringSummaryView view, ColoringRoundModel roundModel, ColoringConfig config, IFramePulse framePulse, CancellationToken token)
        {
            // If creation is cancelled, nothing is added to the view.
            var itemViewsResult = await _coloringViewsFactory.CreateItemViewsAsync(roundModel.BarCompleteCount, token);
            if (itemViewsResult.IsCancelled)
            {
                return;
            }

            var itemViews = itemViewsResult.Result;
            itemViews.ForEach(p =>
            {
                p.SetItemCount(roundModel.ColoringItemsPerCompletedBar);
                view.ItemPlaceholder.AddChild(p);
            });

            await ActionUtils.StartActionAsync(new Parallel(GetAnimationActions(view, roundModel, config, itemViews)), framePulse, token);
            itemViews.ForEach(p => view.ItemPlaceholder.RemoveChild(p));
        }

        private static List<AbstractAction> GetAnimationActions(IColoringSummaryView view, ColoringRoundModel roundModel, ColoringConfig config, IColoringItemView[] itemViews)
        {
            // First needs at least one item view, so this path expects a bar completion count of
            // one or more. The first view's fly time delays the counter track.
            float flashingDurationMs = itemViews.First().FlyDurationMs;
            int offsetMs = 0;
            // Integer division, e.g. 1000 ms total over 4 items per bar gives 250 ms between
            // launches. The division needs a non-zero items-per-bar value.
            int itemsIntervalMs = config.TotalFlyDurationMs / roundModel.ColoringItemsPerCompletedBar;

            List<AbstractAction> paralAnimations = new List<AbstractAction>();

            paralAnimations.Add(view.GetAnimProgressAction());

            foreach (var itemView in itemViews)
            {
                paralAnimations.Add(new Sequence(
                    new EmptyIntervalAction(offsetMs),
                    itemView.GetFlyAction()
                ));
                // Item k starts at k times the interval; after the loop offsetMs equals the number
                // of views times the interval.
                offsetMs += itemsIntervalMs;
            }

            // The counter rolls from the pre-round balance up to the new balance. For example,
            // balance 120 with 20 won counts from 100 to 120.
            paralAnimations.Add(new Sequence(
                new EmptyIntervalAction(flashingDurationMs),
                new Parallel(
                    view.GetAnimCounterAction(),
                    new AnimateTextLabelIntValueAction(
                        view.CounterTextNode,
                        roundModel.ColoringItemBalance - roundModel.TotalWonColoringItems,
                        roundModel.ColoringItemBalance,
                        config.CounterIncrementDurationMs,
                        MathHelper.LinearIntInterpolationDelegate)
                ))
            );

            // With 3 views at 250 ms the flying counter waits 750 ms plus one fly duration, so it
            // comes after the last launch has had time to land.
            paralAnimations.Add(new Sequence(new EmptyIntervalAction(offsetMs + flashingDurationMs), view.GetFlyingCounterAction(roundModel.TotalWonColoringItems)));
            return paralAnimations;
        }
    }
}
