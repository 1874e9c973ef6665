/*
 * Offers the teams server operations for the feature. Each call takes a cancellation token and
 * returns an operation result, either the OperationResult class or the IOperationResult interface,
 * with or without a payload. All calls but three also take an IViewContext: ModerateAsync,
 * GetTeamIndicationsAsync and one GetMyTeamInfoAsync overload do without it. Beside the raw calls
 * it adds switch operations, by team id or by invitation, and returns models such as TeamModel,
 * FindTeamResult and a badge indication dictionary where the raw calls return DTOs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Teams.Common.Models;
using BB.Controllers;
using Core;
using BB.Features.Teams.Invite.Models;
using BB.Features.Teams.RequestsCenter.Models;

namespace BB.Features.Teams.Common.Communication
{
    public interface ITeamsCommunicationService
    {
        /// <summary>
        /// Returns a MyTeamInfo payload, where the raw status call takes no arguments and returns a
        /// team id response.
        /// </summary>
        Task<OperationResult<MyTeamInfo>> GetMyTeamStatusAsync(IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// The two overloads differ only by the view context, which the second takes after the
        /// token.
        /// </summary>
        Task<OperationResult<TeamModel>> GetMyTeamInfoAsync(System.Threading.CancellationToken token);

        Task<OperationResult<TeamModel>> GetMyTeamInfoAsync(System.Threading.CancellationToken token, IViewContext viewContext);

        Task<OperationResult<TeamMemberModel>> GetTeamMemberAsync(string teamId, string userId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<OperationResult<SaveTeamModel>> CreateTeamAsync(TeamModel model, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<OperationResult<SaveTeamModel>> UpdateTeamAsync(TeamModel model, IViewContext viewContext, System.Threading.CancellationToken token); 

        /// <summary>
        /// Join, join by invitation, switch by invitation, switch team and both accept-request
        /// calls all return JoinTeamResult as payload; the cancel, leave and decline calls return
        /// no payload.
        /// </summary>
        Task<IOperationResult<JoinTeamResult>> JoinTeamAsync(string clanId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult<JoinTeamResult>> JoinByInvitationAsync(string invitationId, string teamId, IViewContext viewContext, System.Threading.CancellationToken token);
        
        /// <summary>
        /// Takes the same invitation id and team id as JoinByInvitationAsync; the raw API has no
        /// call of this name.
        /// </summary>
        Task<IOperationResult<JoinTeamResult>> SwitchByInvitationAsync(string invitationId, string teamId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> CancelRequestTeamAsync(string clanId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> CancelRequestByInvitationAsync(string invitationId, IViewContext viewContext, System.Threading.CancellationToken token);
        
        Task<IOperationResult> LeaveTeamAsync(IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Takes a clan id, as JoinTeamAsync does.
        /// </summary>
        Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(string clanId, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Returns a bool payload where the raw call returns a moderation response, and takes no
        /// view context.
        /// </summary>
        Task<IOperationResult<bool>> ModerateAsync(string text, System.Threading.CancellationToken token); 

        /// <summary>
        /// Takes the same offset, size and name as the raw invite friends call and returns a
        /// TeamInviteFriendsModel.
        /// </summary>
        Task<OperationResult<TeamInviteFriendsModel>> GetInviteFriendsAsync(int offset, int size, string name, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Both find calls share the FindTeamResult payload; the matching variant pages by offset
        /// with a uuid.
        /// </summary>
        Task<IOperationResult<FindTeamResult>> FindTeamAsync(FindTeamModel model, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult<FindTeamResult>> FindMatchingTeamAsync(int offset, string uuid, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> InviteFriendsAsync(string[] userIds, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult<ViewTeamModel>> ViewTeamAsync(string teamId, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Called GetUserInvitationsAsync in the raw API; here the payload is an array of
        /// invitation models.
        /// </summary>
        Task<IOperationResult<TeamInvitationModel[]>> GetInvitationsAsync(IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> RejectUserInvitationAsync(string invitationId, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Returns the team's pending requests as an array of models, wrapped in the
        /// OperationResult class.
        /// </summary>
        Task<OperationResult<TeamPendingRequestModel[]>> GetPendingRequestsAsync(string teamId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult<JoinTeamResult>> AcceptUserRequestAsync(string userId, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// The invitation-based accept also returns JoinTeamResult, while its decline counterpart
        /// below returns none.
        /// </summary>
        Task<IOperationResult<JoinTeamResult>> AcceptUserRequestByInvitationAsync(string invitationId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> DeclineUserRequestByInvitationAsync(string invitationId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> DeclineUserRequestAsync(string userId, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Takes one notification id and returns no payload.
        /// </summary>
        Task<IOperationResult> ViewEventNotificationAsync(string id, IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Takes the user id of the member to remove; the raw call is named RemoveUserAsync.
        /// </summary>
        Task<IOperationResult> RemoveMemberAsync(string userId, IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult<TeamCostModel>> GetCreationCostAsync(IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult<TeamGameCycleModel>> GetGameCycleAsync(IViewContext viewContext, System.Threading.CancellationToken token);

        /// <summary>
        /// Returns a dictionary from each badge indication type to a flag, and takes no view
        /// context.
        /// </summary>
        Task<IOperationResult<Dictionary<TeamBadgeIndicationType, bool>>> GetTeamIndicationsAsync(System.Threading.CancellationToken token);

        /// <summary>
        /// Milestones come back as a model array; CollectBonusBatchAsync takes bonus ids to collect
        /// in one call.
        /// </summary>
        Task<IOperationResult<TeamGameCycleMilestoneModel[]>> GetMilestonesToCollectAsync(IViewContext viewContext, System.Threading.CancellationToken token);

        Task<IOperationResult> CollectBonusBatchAsync(long[] bonusIds, IViewContext viewContext, System.Threading.CancellationToken token);
    }
}
