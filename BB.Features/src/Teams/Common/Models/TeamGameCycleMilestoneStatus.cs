/*
 * Milestone states run from Locked as 0 to Collected as 3. Achieved shares Reached's value of 1.
 */
namespace BB.Features.Teams.Common.Models
{
	public enum TeamGameCycleMilestoneStatus
	{
		Locked,
		Reached,
		ReadyToCollect,
		Collected,
		Achieved = Reached
	}
}
