/*
 * Find-team popup results: Close is 0 and Join is 1.
 */
namespace BB.Features.Teams.Find.Models
{
	public enum FindTeamPopupResult
	{
		Close,
		Join
	}
}
