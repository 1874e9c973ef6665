/*
 * Tooltip that shows the teams unlock level, a minimum join level or a friend-in-team state.
 */
using BB.UI.Controls;

namespace BB.Features.Teams.Invite.View
{
	public interface ITeamInviteFriendsTeamMemberTooltip : ITooltip
	{
		void SetUnlockTeamsLevel(int level);
		void SetMinJoinLevel(int level);
		void SetFriendInTeam();
	}
}
