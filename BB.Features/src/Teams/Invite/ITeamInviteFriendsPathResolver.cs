/*
 * Returns asset paths for the invite popup, its row template and its member tooltip.
 */
namespace BB.Features.Teams.Invite
{
	public interface ITeamInviteFriendsPathResolver
	{
		string ResolveTeamInviteFriendsPopupPath();

		string ResolveTeamInviteFriendsTemplatePath();

		string ResolveTeamInviteFriendsTeamMemberTooltipPath();
	}
}
