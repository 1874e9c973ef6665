/*
 * Converts server responses and DTOs for teams, chat, invites, requests, notifications and game
 * cycles into the feature's model types. The conversions that build team-facing models (teams,
 * find results, team views, invitations, events and game cycles) also take the list of allowed
 * logo ids. A caller therefore needs that list in hand before it can convert any of them.
 */
using BB.Features.Teams.Chat.Communication.Dtos;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Invite.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.RequestsCenter.Models;
using System.Collections.Generic;

namespace BB.Features.Teams.Common.Communication
{
	public interface ITeamsDataConverter
	{
		TeamModel ToTeamModel(TeamDto response, IReadOnlyList<string> allowedLogoIds);

		SaveTeamModel ToCreateTeamModel(SaveTeamResponse response);

		TeamChatMessagesHistoryModel ToChatMessagesHistoryModel(TeamChatMessagesResponse dto);

		TeamChatMessageModel[] ToChatMessageModels(TeamChatIncomingMessageDto dto);

		TeamInviteFriendsModel ToInviteFriendsModel(TeamInviteFriendsResponse dto);

		FindTeamResult ToFindTeamResult(FindTeamResponse response, IReadOnlyList<string> allowedLogoIds);

		/// <summary>
		/// Two overloads build the same TeamMemberModel from either a user response or a member
		/// response. The flag tells whether that member is in the current team.
		/// </summary>
		TeamMemberModel ToMemberModel(TeamUserResponse dto, bool isInCurrentTeam);

		TeamMemberModel ToMemberModel(TeamMemberResponse dto, bool isInCurrentTeam);

		/// <summary>
		/// Shares the name ToTeamModel, but it takes a GetTeamIdResponse, returns MyTeamInfo and
		/// needs no logo list.
		/// </summary>
		MyTeamInfo ToTeamModel(GetTeamIdResponse clanResponseResult);

		ViewTeamModel ToViewTeamModel(ViewTeamResponse clanResponseResult, IReadOnlyList<string> allowedLogoIds);

		Chat.Models.TeamChatSystemMessageMemberActionModel ToTeamChatSystemMessageModel(TeamChatJoinMemberMessageDto dto);

		Chat.Models.TeamChatSystemMessageMemberActionModel ToTeamChatSystemMessageModel(TeamChatLeaveMemberMessageDto dto);

		TeamInvitationModel[] ToTeamInvitationModels(TeamInvitationsResponse dto, IReadOnlyList<string> allowedLogoIds);
		
		TeamPendingRequestModel[] ToPendingRequestsModel(TeamPendingRequestsResponse dto);

		TeamEventModel ToEventModel(TeamsEventDto dto, IReadOnlyList<string> allowedLogoIds);

		/// <summary>
		/// This third overload builds the system message from an already converted chat message
		/// instead of from a join or leave DTO.
		/// </summary>
		Chat.Models.TeamChatSystemMessageMemberActionModel ToTeamChatSystemMessageModel(TeamChatMessageModel model);
		
		TeamCostModel ToCostModel(TeamCostResponse dto);

		TeamGameCycleModel ToGameCycleModel(TeamGameCycleResponse dto, IReadOnlyList<string> allowedLogoIds);
		
		/// <summary>
		/// Maps badge indication types to boolean flags read from the response.
		/// </summary>
		Dictionary<TeamBadgeIndicationType, bool> ToIndicationsDictionary(TeamBadgeIndicationsResponse dto);

		TeamsSharedGoalNotificationModel ToSharedGoalNotificationModel(TeamsSharedGoalNotificationDto dto);

		TeamsNextMilestoneNotificationModel ToNextMilestoneNotificationModel(TeamsNextMilestoneNotificationDto dto);

		TeamGameCycleMilestoneModel ToReadyToCollectMilestoneModel(TeamMilestoneDto dto);

		string GetChannelString(TeamChatChannelType type);
	}
}
