/*
 * Join-team popup results: Create is 0 and Find is 1.
 */
namespace BB.Features.Teams.Join
{
	public enum JoinTeamPopupResult
	{
		Create,
		Find
	}
}
