/*
 * Tags for flow milestones; Undefined is the zero default.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
	public enum MilestoneTag
	{
		Undefined,
		SlotEnter,
		SlotIdle,
		SlotStarting,
		SlotStarted,
		SlotStopping,
		SlotStopped,
		SlotDone
	}
}
