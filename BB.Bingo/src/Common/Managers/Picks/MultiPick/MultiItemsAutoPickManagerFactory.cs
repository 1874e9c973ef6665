/*
 * Builds multi-item pick managers: two methods wrap a plain MultiItemsPickManager in the auto-pick
 * decorator, with a timer bound to a warning-timer view. The third returns a manager that runs one
 * timed pick per time limit, and that manager calls back into this factory to build each
 * single-pick step.
 */
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using System;
using System.Collections.Generic;

namespace BB.Bingo.Common.Managers.Picks.MultiPick
{
    internal class MultiItemsAutoPickManagerFactory : IMultiItemsAutoPickManagerFactory
    {
        public IMultiItemsPickManager Create<T>(int totalPicks, T view, int timeLimitS, int autoPicksDelayMs, IFramePulse framePulse)
            where T : IPickMiniGameView, IWarningTimerView
        {
            var picksManager = new MultiItemsPickManager(totalPicks, view.SelectionItems);
            var timer = new MiniGameTimerWithView(view);
            // The limit arrives in seconds and is turned into milliseconds, e.g. 15 becomes 15000.
            return new MultiItemsAutoPickManagerDecorator((int)TimeSpan.FromSeconds(timeLimitS).TotalMilliseconds, picksManager, timer, framePulse, autoPicksDelayMs);
        }

        /// <summary>
        /// Unlike Create, the items come from the caller rather than the view and the limit is
        /// already in milliseconds.
        /// </summary>
        public IMultiItemsPickManager CreateWithSelectionItems<T>(int totalPicks, IReadOnlyList<ItemSelection> selectionItems, T view, 
            int timeLimitMs, int autoPicksDelayMs, IFramePulse framePulse)
            where T : IWarningTimerView
        {
            var picksManager = new MultiItemsPickManager(totalPicks, selectionItems);
            var timer = new MiniGameTimerWithView(view);
            return new MultiItemsAutoPickManagerDecorator(timeLimitMs, picksManager, timer, framePulse, autoPicksDelayMs);
        }

        public IMultiItemsPickManager CreateWithSeparateTimers<T>(T view, 
            IReadOnlyList<int> timeLimitsMs, 
            IFramePulse framePulse)
        where T : IPickMiniGameView, IResettableWarningTimerView
        {
            // The pick count is the number of time limits, one limit per pick.
            return new MultiItemsSeparateTimersAutoPickManager<T>(this, view, timeLimitsMs, framePulse);
        }
    }
}
