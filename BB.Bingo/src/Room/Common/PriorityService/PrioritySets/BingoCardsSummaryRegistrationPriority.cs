/*
 * Cards summary registration priorities: Default is 0 and Bingo90 is 1.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    public enum BingoCardsSummaryRegistrationPriority
    {
        Default,
        Bingo90,
    }
}
