/*
 * Declares the raw teams server calls. They cover team status and info, member lookup, create and
 * update, join, leave, requests and invitations, moderation, friend invites, search, pending
 * requests, member removal, creation cost, game cycle, badge indications and milestone bonuses.
 * Calls return response DTOs or plain tasks, and only GetMyTeamInfoAsync takes a cancellation
 * token.
 */
using System.Threading.Tasks;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.Common.Communication
{
    public interface ITeamsApi
    {
        Task<GetTeamIdResponse> GetMyTeamStatusAsync();

        Task<TeamDto> GetMyTeamInfoAsync(System.Threading.CancellationToken token);

        Task<TeamUserResponse> GetTeamMemberAsync(string teamId, string userId);

        Task<SaveTeamResponse> CreateTeamAsync(TeamModel model);

        Task<SaveTeamResponse> UpdateTeamAsync(TeamModel model);

        /// <summary>
        /// Join and cancel-request calls name the team id clanId.
        /// </summary>
        Task JoinTeamAsync(string clanId);

        Task AcceptInvitationAsync(string invitationId);

        Task CancelRequestTeamAsync(string clanId);

        Task CancelRequestByInvitationAsync(string invitationId);

        Task LeaveTeamAsync();

        Task<TeamModerateResponse> ModerateAsync(string text);

        /// <summary>
        /// Pages by offset and size with a name filter, while FindMatchingAsync pages by offset
        /// with a uuid.
        /// </summary>
        Task<TeamInviteFriendsResponse> GetInviteFriendsAsync(int offset, int size, string name);

        Task<FindTeamResponse> FindAsync(FindTeamModel model);

        Task<FindTeamResponse> FindMatchingAsync(int offset, string uuid);

        Task InviteFriendsAsync(string[] userIds);

        Task<ViewTeamResponse> ViewTeamAsync(string teamId);

        Task<TeamInvitationsResponse> GetUserInvitationsAsync();

        Task RejectUserInvitationAsync(string invitationId);

        Task<TeamPendingRequestsResponse> GetPendingRequestsAsync(string teamId);

        Task AcceptUserRequestAsync(string userId);

        Task AcceptUserRequestByInvitationAsync(string invitationId);

        Task DeclineUserRequestByInvitationAsync(string invitationId);

        Task DeclineUserRequestAsync(string userId);

        Task ViewKickedNotificationsAsync(string id);

        Task RemoveUserAsync(string userId);

        Task<TeamCostResponse> GetCreationCostAsync();

        Task<TeamGameCycleResponse> GetGameCycleAsync();

        Task<TeamBadgeIndicationsResponse> GetTeamIndicationsAsync();

        Task<GetTeamMilestonesToCollectResponse> GetMilestonesToCollectAsync();

        /// <summary>
        /// Takes an array of bonus ids so several bonuses are collected in one call.
        /// </summary>
        Task<CollectBonusBatchResponse> CollectBonusBatchAsync(long[] bonusIds);
    }
}
