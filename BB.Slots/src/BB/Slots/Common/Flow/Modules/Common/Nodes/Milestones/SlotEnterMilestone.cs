/*
 * Marker node tagged SlotEnter, registered as the parent of the whole flow graph.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotEnterMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotEnter;
    }
}
