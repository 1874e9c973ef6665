/*
 * Rack tips wait priorities: Default is 0 and DynamicTips is 1.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    public enum WaitRackTipsPriority
    {
        Default,
        DynamicTips
    }
}
