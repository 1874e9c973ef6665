/*
 * Wraps another teams communication service and, after certain write operations succeed, raises
 * matching notifications through the event dispatcher. Every call goes to the wrapped service with
 * its arguments unchanged. Read calls return the wrapped task directly. Create, update, join,
 * switch, cancel, leave and member-removal calls await the result first. An event is raised only
 * when the result reports IsCompleted, and join and switch calls also require particular
 * JoinTeamResult values, so failed or rejected operations raise nothing. Each method returns the
 * result object exactly as the wrapped service produced it, so callers see the same outcome with
 * or without this wrapper.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Invite.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Utils;
using Core;

namespace BB.Features.Teams.Common.Events
{
    internal class TeamsEventsCommunicationServiceDecorator : ITeamsCommunicationService
    {
        /// <summary>
        /// The inner service that does the actual work; every method here ends up calling it.
        /// </summary>
        private readonly ITeamsCommunicationService _decoratedService;
        /// <summary>
        /// Receives the notifications; it is used only after a completed result.
        /// </summary>
        private readonly ITeamsEventDispatcher _eventDispatcher;

        /// <summary>
        /// Neither argument is checked for null: a null service fails on the first call, and a null
        /// dispatcher fails on the first completed write that raises an event.
        /// </summary>
        public TeamsEventsCommunicationServiceDecorator(ITeamsCommunicationService decoratedService, ITeamsEventDispatcher eventDispatcher)
        {
            _decoratedService = decoratedService;
            _eventDispatcher = eventDispatcher;
        }
        
        /// <summary>
        /// Read calls like this one hand back the wrapped task without awaiting it, so no event is
        /// raised and any exception surfaces from the original task.
        /// </summary>
        public Task<OperationResult<MyTeamInfo>> GetMyTeamStatusAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetMyTeamStatusAsync(viewContext, token);
        }

        public Task<OperationResult<TeamModel>> GetMyTeamInfoAsync(CancellationToken token)
        {
            return _decoratedService.GetMyTeamInfoAsync(token);
        }

        public Task<OperationResult<TeamModel>> GetMyTeamInfoAsync(CancellationToken token, IViewContext viewContext)
        {
            return _decoratedService.GetMyTeamInfoAsync(token, viewContext);
        }
        
        public Task<OperationResult<TeamMemberModel>> GetTeamMemberAsync(string teamId, string userId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetTeamMemberAsync(teamId, userId, viewContext, token);
        }

        /// <summary>
        /// Written out by hand instead of using Decorate because the new id from the result is
        /// copied into the caller's model before dispatch, so listeners get a model whose Id
        /// matches the created team. Example: a completed result with ClanId "42" sets model.Id to
        /// "42", then raises the created event with that model. On an incomplete result the model
        /// is left untouched and no event is raised.
        /// </summary>
        public async Task<OperationResult<SaveTeamModel>> CreateTeamAsync(TeamModel model, IViewContext viewContext, CancellationToken token)
        {
            var result = await _decoratedService.CreateTeamAsync(model, viewContext, token);
            if (result.IsCompleted)
            {
                model.Id = result.Result.ClanId;
                _eventDispatcher.DispatchTeamCreated(model);
            }

            return result;
        }

        /// <summary>
        /// Uses the SaveTeamModel overload of Decorate; the updated event carries the caller's
        /// model as passed in, not any data from the result.
        /// </summary>
        public Task<OperationResult<SaveTeamModel>> UpdateTeamAsync(TeamModel model, IViewContext viewContext, CancellationToken token)
        {
            return Decorate(
                x => x.UpdateTeamAsync(model, viewContext, token),
                x => x.DispatchTeamUpdated(model));
        }

        /// <summary>
        /// Only a completed result whose value is Joined raises the join event, with the requested
        /// clan id. Any other JoinTeamResult, or an incomplete result, is returned with no event.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> JoinTeamAsync(string clanId, IViewContext viewContext, CancellationToken token)
        {
            var result = await _decoratedService.JoinTeamAsync(clanId, viewContext, token);
            if (result.IsCompleted && result.Result == JoinTeamResult.Joined)
            {
                _eventDispatcher.DispatchJoinTeam(clanId);
            }

            return result;
        }

        /// <summary>
        /// Same rule as JoinTeamAsync, but the event carries teamId; invitationId is only passed on
        /// to the wrapped service.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> JoinByInvitationAsync(string invitationId, string teamId, IViewContext viewContext, CancellationToken token)
        {
            var result = await _decoratedService.JoinByInvitationAsync(invitationId, teamId, viewContext, token);
            if (result.IsCompleted && result.Result == JoinTeamResult.Joined)
            {
                _eventDispatcher.DispatchJoinTeam(teamId);
            }

            return result;
        }

        /// <summary>
        /// Maps a completed result to one of two events: Full or Left raise the leave event, Joined
        /// raises the switch event with teamId, and any other value raises nothing. The Full/Left
        /// check comes first, so those values never reach the Joined branch.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> SwitchByInvitationAsync(string invitationId, string teamId, IViewContext viewContext, CancellationToken token)
        {
            var result = await _decoratedService.JoinByInvitationAsync(invitationId, teamId, viewContext, token);
            if (result.IsCompleted)
            {
                if (result.Result.In(JoinTeamResult.Full, JoinTeamResult.Left))
                {
                    _eventDispatcher.DispatchLeaveTeam();
                }
                else if (result.Result == JoinTeamResult.Joined)
                {
                    _eventDispatcher.DispatchSwitchTeam(teamId);
                }
            }

            return result;
        }

        /// <summary>
        /// Decorate raises the cancel event with the clan id only after a completed result.
        /// </summary>
        public Task<IOperationResult> CancelRequestTeamAsync(string clanId,IViewContext viewContext, CancellationToken token)
        {
            return Decorate(
                x => x.CancelRequestTeamAsync(clanId, viewContext, token),
                x => x.DispatchCancelRequestTeam(clanId));
        }

        public Task<IOperationResult> CancelRequestByInvitationAsync(string invitationId, IViewContext viewContext, CancellationToken token)
        {
            return Decorate(
                x => x.CancelRequestByInvitationAsync(invitationId, viewContext, token),
                x => x.DispatchCancelRequestTeam(invitationId));
        }

        /// <summary>
        /// The leave event takes no argument, so listeners learn only that a leave completed.
        /// </summary>
        public Task<IOperationResult> LeaveTeamAsync(IViewContext viewContext, CancellationToken token)
        {
            return Decorate(
                x => x.LeaveTeamAsync(viewContext, token),
                x => x.DispatchLeaveTeam());
        }

        /// <summary>
        /// Same result mapping as SwitchByInvitationAsync, with clanId sent to the switch event.
        /// Example: a completed Left result raises the leave event even though a switch was
        /// requested, because that branch is checked before Joined.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(string clanId, IViewContext viewContext, CancellationToken token)
        {
            var result = await _decoratedService.SwitchTeamAsync(clanId, viewContext, token);
            if (result.IsCompleted)
            {
                if (result.Result.In(JoinTeamResult.Full, JoinTeamResult.Left))
                {
                    _eventDispatcher.DispatchLeaveTeam();
                }
                else if (result.Result == JoinTeamResult.Joined)
                {
                    _eventDispatcher.DispatchSwitchTeam(clanId);
                }
            }

            return result;
        }

        public Task<IOperationResult<bool>> ModerateAsync(string text, CancellationToken token)
        {
            return _decoratedService.ModerateAsync(text, token);
        }

        public Task<OperationResult<TeamInviteFriendsModel>> GetInviteFriendsAsync(int offset, int size, string name, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetInviteFriendsAsync(offset, size, name, viewContext, token);
        }

        public Task<IOperationResult<FindTeamResult>> FindTeamAsync(FindTeamModel model, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.FindTeamAsync(model, viewContext, token);
        }

        public Task<IOperationResult<FindTeamResult>> FindMatchingTeamAsync(int offset, string uuid, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.FindMatchingTeamAsync(offset, uuid, viewContext, token);
        }

        public Task<IOperationResult> InviteFriendsAsync(string[] userIds, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.InviteFriendsAsync(userIds, viewContext, token);
        }

        public Task<IOperationResult<ViewTeamModel>> ViewTeamAsync(string teamId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.ViewTeamAsync(teamId, viewContext, token);
        }

        public Task<IOperationResult<TeamInvitationModel[]>> GetInvitationsAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetInvitationsAsync(viewContext, token);
        }

        public Task<IOperationResult> RejectUserInvitationAsync(string invitationId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.RejectUserInvitationAsync(invitationId, viewContext, token);
        }

        public Task<OperationResult<TeamPendingRequestModel[]>> GetPendingRequestsAsync(string teamId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetPendingRequestsAsync(teamId, viewContext, token);
        }

        /// <summary>
        /// Accepting and declining requests are forwarded without raising any event, unlike
        /// RemoveMemberAsync.
        /// </summary>
        public Task<IOperationResult<JoinTeamResult>> AcceptUserRequestAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.AcceptUserRequestAsync(userId, viewContext, token);
        }

        public Task<IOperationResult<JoinTeamResult>> AcceptUserRequestByInvitationAsync(string invitationId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.AcceptUserRequestByInvitationAsync(invitationId, viewContext, token);
        }

        public Task<IOperationResult> DeclineUserRequestByInvitationAsync(string invitationId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.DeclineUserRequestByInvitationAsync(invitationId, viewContext, token);
        }

        public Task<IOperationResult> DeclineUserRequestAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.DeclineUserRequestAsync(userId, viewContext, token);
        }

        public Task<IOperationResult> ViewEventNotificationAsync(string id, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.ViewEventNotificationAsync(id, viewContext, token);
        }

        /// <summary>
        /// Raises the removal event with the removed userId only when the result is completed.
        /// stopToken goes only to the wrapped call, so cancelling after that call finishes does not
        /// stop the event.
        /// </summary>
        public async Task<IOperationResult> RemoveMemberAsync(string userId, IViewContext viewContext, CancellationToken stopToken)
        {
            var result = await _decoratedService.RemoveMemberAsync(userId, viewContext, stopToken);
            if (result.IsCompleted)
            {
                _eventDispatcher.DispatchRemoveUserFromTeam(userId);
            }

            return result;
        }

        public Task<IOperationResult<TeamCostModel>> GetCreationCostAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetCreationCostAsync(viewContext, token);
        }

        public Task<IOperationResult<TeamGameCycleModel>> GetGameCycleAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetGameCycleAsync(viewContext, token);
        }

        public Task<IOperationResult<Dictionary<TeamBadgeIndicationType, bool>>> GetTeamIndicationsAsync(CancellationToken token)
        {
            return _decoratedService.GetTeamIndicationsAsync(token);
        }

        public Task<IOperationResult<TeamGameCycleMilestoneModel[]>> GetMilestonesToCollectAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetMilestonesToCollectAsync(viewContext, token);
        }

        public Task<IOperationResult> CollectBonusBatchAsync(long[] bonusIds, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.CollectBonusBatchAsync(bonusIds, viewContext, token);
        }
        
        /// <summary>
        /// Shared await-then-dispatch step: runs the call against the wrapped service, then hands
        /// the dispatcher to the callback only if the result reports IsCompleted. The lambda's
        /// return type selects the overload; this one serves calls that return a plain
        /// IOperationResult.
        /// </summary>
        private async Task<IOperationResult> Decorate(
            System.Func<ITeamsCommunicationService, Task<IOperationResult>> decoratedFunc,
            System.Action<ITeamsEventDispatcher> dispatchEventAction)
        {
            var result = await decoratedFunc(_decoratedService);
            if (result.IsCompleted)
            {
                dispatchEventAction(_eventDispatcher);
            }

            return result;
        }

        /// <summary>
        /// Same logic as the overload above, kept separate so UpdateTeamAsync gets back its
        /// concrete OperationResult&lt;SaveTeamModel&gt; type without conversion.
        /// </summary>
        private async Task<OperationResult<SaveTeamModel>> Decorate(
            System.Func<ITeamsCommunicationService, Task<OperationResult<SaveTeamModel>>> decoratedFunc,
            System.Action<ITeamsEventDispatcher> dispatchEventAction)
        {
            var result = await decoratedFunc(_decoratedService);
            if (result.IsCompleted)
            {
                dispatchEventAction(_eventDispatcher);
            }

            return result;
        }
    }
}
