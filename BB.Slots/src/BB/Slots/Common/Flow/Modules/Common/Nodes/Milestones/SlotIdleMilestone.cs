/*
 * Marker node tagged SlotIdle that opens the idle phase of the flow.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotIdleMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotIdle;
    }
}
