/*
 * Milestone states; Completed is 0, so it is the default value.
 */
namespace BB.Features.ScratchCards.ProgressMap.Models;

public enum ProgressMilestoneState
{
    Completed = 0,
    Active = 1,
    Inactive = 2,
}
