/*
 * Full is 0, Left 1 and Joined 2. TeamIsFull and TeamIsAlreadyFull are aliases of Full.
 */
namespace BB.Features.Teams.Common.Models
{
	public enum JoinTeamResult
	{
		Full,
		Left,
		Joined,
		TeamIsFull = Full,
		TeamIsAlreadyFull = Full,
	}
}
