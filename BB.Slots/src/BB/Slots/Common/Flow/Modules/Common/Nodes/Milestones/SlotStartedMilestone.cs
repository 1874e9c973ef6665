/*
 * Marker node tagged SlotStarted that opens the started phase of the flow.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotStartedMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotStarted;
    }
}
