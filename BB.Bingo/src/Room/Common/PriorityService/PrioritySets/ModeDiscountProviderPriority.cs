/*
 * Declaration order makes Default 0 and CardDiscount 1.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    public enum ModeDiscountProviderPriority
    {
        Default,
        CardDiscount,
    }
}
