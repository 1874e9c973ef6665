/*
 * Marker node tagged SlotStopped that opens the stopped phase of the flow.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotStoppedMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotStopped;
    }
}
