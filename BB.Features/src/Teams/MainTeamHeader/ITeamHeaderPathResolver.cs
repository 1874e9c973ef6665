/*
 * Returns asset paths for the team header, its context menu and its team-is-full tooltip.
 */
namespace BB.Features.Teams.MainTeamHeader
{
	public interface ITeamHeaderPathResolver
	{
		string GetTeamHeaderPath();
		string GetHeaderContextMenuPath();
		string GetTeamIsFullPath();
	}
}
