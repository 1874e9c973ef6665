/*
 * Creates the invite popup and tooltip as interfaces, but the row template as the concrete
 * TeamInviteFriendsTemplateView class.
 */
using BB.Features.Teams.Invite.View;

namespace BB.Features.Teams.Invite
{
	public interface ITeamInviteFriendsViewFactory
	{
		ITeamInviteFriendsPopup CreateTeamInvitePopup();

		TeamInviteFriendsTemplateView CreateTeamInviteFriendsTemplateView();

		ITeamInviteFriendsTeamMemberTooltip CreateTeamInviteFriendsTeamMemberTooltip();
	}
}
