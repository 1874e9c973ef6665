/*
 * Milestone states with explicit values 0, 1 and 2; Incomplete is the default zero value.
 */
namespace BB.Features.Stars.Views
{
    public enum StarMilestoneType
    {
        Incomplete = 0,
        Unlock = 1,
        Complete = 2
    }
}
