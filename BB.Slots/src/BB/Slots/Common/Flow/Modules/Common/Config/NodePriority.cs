/*
 * An immutable priority record that pairs a start milestone tag and a target milestone tag with an
 * integer priority.
 */
using BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal class NodePriority
    {
        /// <summary>
        /// Shared value for milestone nodes themselves, with both tags Undefined and priority 0.
        /// </summary>
        public static readonly NodePriority Milestone = new NodePriority(
            MilestoneTag.Undefined,
            MilestoneTag.Undefined,
            0);

        public readonly MilestoneTag StartMilestone;
        public readonly MilestoneTag TargetMilestone;
        public readonly int Priority;

        public NodePriority(MilestoneTag startMilestone, MilestoneTag targetMilestone, int priority)
        {
            StartMilestone = startMilestone;
            TargetMilestone = targetMilestone;
            Priority = priority;
        }
    }
}
