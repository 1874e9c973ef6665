/*
 * Member tooltip that raises add-friend, accept, avatar, remove-member and Hiding events. The
 * caller fills it through setters: the member data, the join time, the flag and the name, a role
 * indication, and one content layout chosen by how the viewer relates to the member.
 */
using BB.UI.Controls;
using Monosyne;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.Common.Models;
using System;

namespace BB.Features.Teams.CommonModules.MemberTooltip.Views
{
	public interface ITeamsMemberTooltip : ITooltip
	{
		event Action AddFriendClicked;
		event Action AcceptButtonClicked;
		event Action AvatarButtonClicked;
		event Action RemoveMemberClicked;
		event Action Hiding;
		
		void SetContentDirection(TeamMemberTooltipTemplatePosition position);
		/// <summary>
		/// The content setters come in admin and non-admin pairs for friends, accept-friendship and
		/// add-friend, plus the not-in-team and current-user variants. The caller picks one.
		/// </summary>
		void SetUserNotInTeamContent();
		void SetAdminFriendsContent();
		void SetAdminAcceptFriendshipContent();
		void SetAdminAddFriendContent();
		void SetFriendsContent();
		void SetAcceptFriendshipContent();
		void SetAddFriendContent();
		void SetCurrentUserContent();
		void SetAdminIndication();
		void SetRegularMemberIndication();
		void SetData(TeamMemberModel model);
		/// <summary>
		/// The join time is passed as a timestamp in milliseconds, not as a DateTime.
		/// </summary>
		void SetJoinedDateTime(long timestampMs);
		void SetFlag(string flag);
		void SetName(string name);
		void SetRequestSentButtonState();
		void SetInviteAcceptedButtonState();
		/// <summary>
		/// Deleted users get their own name setter, separate from SetName.
		/// </summary>
		void SetDeletedUserName(string name);
	}
}
