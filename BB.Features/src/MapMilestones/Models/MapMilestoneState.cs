/*
 * Milestone states, with Undefined as the zero default, followed by Locked, Unlocked and
 * Completed.
 */
namespace BB.Features.MapMilestones.Models
{
	public enum MapMilestoneState
	{
		Undefined,
		Locked,
		Unlocked,
		Completed
	}
}
