/*
 * Card layout priorities: Default is 0 and Bingo90 is 1.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    internal enum BingoCardLayoutPriority
    {
        Default,
        Bingo90,
    }
}
