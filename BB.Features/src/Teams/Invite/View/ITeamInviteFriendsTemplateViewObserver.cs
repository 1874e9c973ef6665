/*
 * Receives a row's select click with both its model and its view.
 */
using BB.Features.Teams.Invite.Models;

namespace BB.Features.Teams.Invite.View
{
	public interface ITeamInviteFriendsTemplateViewObserver
	{
		void OnSelectClicked(TeamInviteFriendsTemplateModel model, TeamInviteFriendsTemplateView view);
	}
}
