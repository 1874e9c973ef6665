/*
 * Card view factory priorities numbered by declaration order, from Default at 0 to Merge at 6.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    public enum BingoCardViewFactoryPriority
    {
        Default,
        Bingo90,
        DynamicPattern,
        HiddenItems,
        CommunalSymbol,
        Minions,
        Merge
    }
}
