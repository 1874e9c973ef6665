/*
 * Marker node tagged SlotDone that closes the stopped phase of the flow.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal class SlotDoneMilestone : MilestoneNodeBase
    {
        public override MilestoneTag Tag => MilestoneTag.SlotDone;
    }
}
