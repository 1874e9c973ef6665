/*
 * Marker node tagged SlotStarting that opens the starting phase of the flow.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotStartingMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotStarting;
    }
}
