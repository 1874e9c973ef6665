/*
 * Pattern presentation priorities numbered by declaration order, from Default at 0 to Merge at 3.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    internal enum BingoPatternsPresentationPriority
    {
        Default,
        DynamicPattern,
        HiddenItems,
        Merge
    }
}
