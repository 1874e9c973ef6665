/*
 * The numbering differs from ProgressMilestoneState, so casting that enum's Completed (0) here
 * yields Default, not Completed.
 */
namespace BB.Features.ScratchCards.ProgressMap.Views
{
    internal enum MilestoneItemStateType
    {
        Default = 0,
        Completed = 1,
        Active = 2,
    }
}
