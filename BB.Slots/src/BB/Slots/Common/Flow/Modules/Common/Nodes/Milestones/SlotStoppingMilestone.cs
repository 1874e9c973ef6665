/*
 * Marker node tagged SlotStopping that opens the stopping phase of the flow.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotStoppingMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotStopping;
    }
}
