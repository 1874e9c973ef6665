/*
 * Builds paths to the team member tooltip and remove-member popup objects inside the team bundle.
 */
namespace BB.Features.Teams.Common
{
	public class TeamsPathProvider : ITeamsPathProvider
	{
		private const  string BundleId                   = "dynamic/features/teams/team";

		public string GetTeamMemberTooltipPath()      => $"{BundleId}/tm_info_tooltip.object";

		public string GetRemoveMemberPopupPath()      => $"{BundleId}/remove_team_member_popup.object";
	}
}
