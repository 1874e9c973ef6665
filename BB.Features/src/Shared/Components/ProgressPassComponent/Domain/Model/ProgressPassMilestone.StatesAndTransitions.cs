/*
 * Two enums: the states of a milestone, where Inactive is the default value 0, and the kinds of
 * transition the milestone can make.
 */
namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Model
{
    internal enum ProgressPassMilestoneState
    {
        Inactive,
        Active,
        Completed
    }
}

namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Model
{
    internal enum ProgressPassMilestoneTransitionKind
    {
        ToCompleted,
        ToActive
    }
}
