/*
 * Factory for multi-item pick managers in three forms. One takes a pick view that supplies its own
 * items plus a warning timer. One takes explicit selection items. One takes a list of time limits
 * with a resettable warning timer. The time units differ: Create takes its limit in seconds, while
 * CreateWithSelectionItems takes milliseconds.
 */
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;

namespace BB.Bingo.Common.Managers.Picks.MultiPick
{
    internal interface IMultiItemsAutoPickManagerFactory
    {
        IMultiItemsPickManager Create<T>(int totalPicks, T view, int timeLimitS, int autoPicksDelayMs, IFramePulse framePulse) 
            where T : IPickMiniGameView, IWarningTimerView;

        IMultiItemsPickManager CreateWithSelectionItems<T>(int totalPicks, System.Collections.Generic.IReadOnlyList<ItemSelection> selectionItems, T view,
            int timeLimitMs, int autoPicksDelayMs, IFramePulse framePulse) where T : IWarningTimerView;

        IMultiItemsPickManager CreateWithSeparateTimers<T>(T view, System.Collections.Generic.IReadOnlyList<int> timeLimitsMs, IFramePulse framePulse)
            where T : IPickMiniGameView, IResettableWarningTimerView;
    }
}
