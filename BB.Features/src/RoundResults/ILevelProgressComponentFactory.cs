/*
 * Declares building a level progress component from a level and an xp amount.
 */
using BB.Features.RoundResults.View.Components;

namespace BB.Features.RoundResults
{
    public interface ILevelProgressComponentFactory
    {
        ILevelProgressRoundResultViewComponent Create(long level, long xp);
    }
}
