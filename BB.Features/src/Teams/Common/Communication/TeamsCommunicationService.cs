/*
 * Wraps every team-related server call behind one shared pattern. Each method asks the factory for
 * a network execution strategy builder and chains steps on it: an offline popup or a silent mode,
 * sometimes handlers for specific server error codes, and an error popup with its own code. It
 * then runs one ITeamsApi call and turns the response DTO into a model through the data converter.
 * Models that need logo ids pass through ConvertModelWithLogoAsync, which reads the team
 * management config once and caches the flattened ids in _allowedLogoIds, the only state shared
 * between calls. The two switch methods must call LeaveTeamAsync before joining, and all four
 * join-style calls share one rule that maps the join-limit error to Full instead of a failure.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bonuses.Commands;
using BB.Features.ErrorHandling;
using BB.Features.ResourceConfig;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Invite.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Teams.TeamManagement;
using BB.Features.Teams.TeamManagement.Models;
using BB.Utils;
using Core;

namespace BB.Features.Teams.Common.Communication
{
    /// <summary>
    /// Apart from the readonly dependencies, the only field written after construction is
    /// _allowedLogoIds, so the logo cache is the only thing one call can leave behind for the next.
    /// </summary>
    public class TeamsCommunicationService : ITeamsCommunicationService
    {
        /// <summary>
        /// Server error codes matched against ApiResponseException.ErrorCode; each one turns an
        /// error into a normal outcome in the methods that check for it.
        /// </summary>
        private const long UserNotInTeamErrorCode = 1034;
        /// <summary>
        /// Checked only in GetGameCycleAsync, where it turns the not-in-team answer into the
        /// default game-cycle model; UserNotInTeamErrorCode is checked only in GetTeamMemberAsync.
        /// </summary>
        private const long PlayerIsNotInTeamErrorCode = 1022;
        /// <summary>
        /// Matched by the same handler pair in JoinTeamInternalAsync,
        /// JoinByInvitationInternalAsync, AcceptUserRequestAsync and
        /// AcceptUserRequestByInvitationAsync, which all report it as JoinTeamResult.Full.
        /// </summary>
        private const long JoinLimitExceededErrorCode = 270005;

        /// <summary>
        /// Every public method issues one call on this API, except the two switch methods, which
        /// issue a leave call and then a join call.
        /// </summary>
        private readonly ITeamsApi _teamsApi;
        /// <summary>
        /// Called once for each request, so each chain of steps starts from whatever builder the
        /// factory returns rather than from a builder kept in a field.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilder;
        /// <summary>
        /// Turns response DTOs into models; the overloads that also take a logo list are called
        /// only from inside ConvertModelWithLogoAsync callbacks.
        /// </summary>
        private readonly ITeamsDataConverter _teamsDataConverter;
        /// <summary>
        /// Used only by GetAllowedLogoIdsAsync, together with the path resolver below, to read
        /// TeamManagementConfig.
        /// </summary>
        private readonly IResourceConfigLoader _configLoader;
        private readonly ITeamManagementPathResolver _teamManagementPathResolver;
        private readonly ISilentErrorHandler _errorHandler;
        private readonly ICollectBonusErrorHandler _collectBonusErrorHandler;

        /// <summary>
        /// Null until the logo config has been read successfully once; the cache is set in
        /// GetAllowedLogoIdsAsync.
        /// </summary>
        private IReadOnlyList<string>? _allowedLogoIds;

        /// <summary>
        /// Only stores its dependencies, so building the service makes no network or config calls;
        /// the first logo config read happens on the first conversion that needs logos.
        /// </summary>
        public TeamsCommunicationService(ITeamsApi teamsApi, Func<INetworkExecutionStrategyBuilder> strategyBuilder,
            ITeamsDataConverter teamsDataConverter, IResourceConfigLoader configLoader,
            ITeamManagementPathResolver teamManagementPathResolver, ISilentErrorHandler errorHandler,
            ICollectBonusErrorHandler collectBonusErrorHandler)
        {
            _teamsApi = teamsApi;
            _strategyBuilder = strategyBuilder;
            _teamsDataConverter = teamsDataConverter;
            _configLoader = configLoader;
            _teamManagementPathResolver = teamManagementPathResolver;
            _errorHandler = errorHandler;
            _collectBonusErrorHandler = collectBonusErrorHandler;
        }

        /// <summary>
        /// Reads only the caller's team status; the GetTeamIdResponse is converted without logo
        /// ids, so this path never touches the logo cache.
        /// </summary>
        public async Task<OperationResult<MyTeamInfo>> GetMyTeamStatusAsync(IViewContext viewContext,
            CancellationToken token)
        {
            // The first builder step shows the connection-lost popup when offline. The number
            // given to the next step picks which error popup is shown for a recoverable failure.
            var operation = await _strategyBuilder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118006, viewContext, token)
                .Build<GetTeamIdResponse>()
                .ExecuteAsync(() => _teamsApi.GetMyTeamStatusAsync(), token);

            // Only cancellation is tested here, so any operation that is not cancelled is handed
            // to the converter as it stands.
            return operation.IsCancelled
                ? new OperationResult<MyTeamInfo>()
                : new OperationResult<MyTeamInfo>(_teamsDataConverter.ToTeamModel(operation.Result));
        }

        /// <summary>
        /// The silent builder step takes the error code 118007, the same code the popup overload
        /// uses, so both overloads share one error code for the same call.
        /// </summary>
        public async Task<OperationResult<TeamModel>> GetMyTeamInfoAsync(CancellationToken token)
        {
            // A silent request shows no popup, so this overload suits background refreshes; the
            // overload that takes a view context shows connection and error popups instead.
            var operation = await _strategyBuilder().ForSilentRequest(118007, null)
                .Build<TeamDto>()
                .ExecuteAsync(() => _teamsApi.GetMyTeamInfoAsync(token), token);

            // Kept as a separate local so the conversion lambda below captures this response.
            var clanResponse = operation;

            // Conversion goes through the logo cache, so the result can still come back empty when
            // the server call succeeded but the logo config read was cancelled.
            return clanResponse.IsCancelled
                ? new OperationResult<TeamModel>()
                : await ConvertModelWithLogoAsync(logos =>
                        _teamsDataConverter.ToTeamModel(clanResponse.Result, logos), token);
        }

        /// <summary>
        /// Differs from the silent overload only in the parameter order and in the offline and
        /// error popups it chains before the call.
        /// </summary>
        public async Task<OperationResult<TeamModel>> GetMyTeamInfoAsync(CancellationToken token,
            IViewContext viewContext)
        {
            var operation = await _strategyBuilder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118007, viewContext, token)
                .Build<TeamDto>()
                .ExecuteAsync(() => _teamsApi.GetMyTeamInfoAsync(token), token);

            var clanResponse = operation;

            return clanResponse.IsCancelled
                ? new OperationResult<TeamModel>()
                : await ConvertModelWithLogoAsync(logos =>
                        _teamsDataConverter.ToTeamModel(clanResponse.Result, logos), token);
        }

        /// <summary>
        /// Gives a member model only when the call completed and the user belongs to the team. For
        /// example, a server error 1034 runs the ignore handler, which sets isFromTeam to false, so
        /// the result is empty. A completed call leaves isFromTeam true, and that true value is
        /// passed to ToMemberModel.
        /// </summary>
        public async Task<OperationResult<TeamMemberModel>> GetTeamMemberAsync(string teamId, string userId,
            IViewContext viewContext, CancellationToken token)
        {
            bool isFromTeam = true;
            // isFromTeam starts true and is cleared only by the ignored not-in-team error, so it
            // must be set before the call runs.
            var operation = await _strategyBuilder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteAndIgnoreIf<ApiResponseException>(
                    task =>
                    {
                        // The handler's task argument is unused; its only effect is the flag
                        // change read after the call returns.
                        isFromTeam = false;
                        return Task.CompletedTask;
                    },
                    e => e.ErrorCode == UserNotInTeamErrorCode)
                .ShowErrorPopupIfRecoverableException(118003, viewContext, token)
                .Build<TeamUserResponse>()
                .ExecuteAsync(() => _teamsApi.GetTeamMemberAsync(teamId, userId), token);

            // When the server answers that the user is not in the team, the error is ignored and
            // isFromTeam turns false, so the caller gets an empty result instead of a member
            // model.
            return isFromTeam && operation.IsCompleted
                ? new OperationResult<TeamMemberModel>(
                    _teamsDataConverter.ToMemberModel(operation.Result, isFromTeam))
                : new OperationResult<TeamMemberModel>();
        }

        /// <summary>
        /// Creation and update share the SaveTeamResponse type and the ToCreateTeamModel converter
        /// and differ only in the API call and the popup code, 118008 here and 118009 in
        /// UpdateTeamAsync.
        /// </summary>
        public async Task<OperationResult<SaveTeamModel>> CreateTeamAsync(TeamModel model, IViewContext viewContext,
            CancellationToken token)
        {
            var response = await _strategyBuilder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118008, viewContext, token)
                .Build<SaveTeamResponse>()
                .ExecuteAsync(() => _teamsApi.CreateTeamAsync(model), token);

            return response.IsCancelled
                ? new OperationResult<SaveTeamModel>()
                : new OperationResult<SaveTeamModel>(_teamsDataConverter.ToCreateTeamModel(response.Result));
        }

        /// <summary>
        /// Mirrors CreateTeamAsync step for step, so a change to one conversion path usually
        /// belongs in the other as well.
        /// </summary>
        public async Task<OperationResult<SaveTeamModel>> UpdateTeamAsync(TeamModel model, IViewContext viewContext,
            CancellationToken token)
        {
            var response = await _strategyBuilder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118009, viewContext, token)
                .Build<SaveTeamResponse>()
                .ExecuteAsync(() => _teamsApi.UpdateTeamAsync(model), token);

            return response.IsCancelled
                ? new OperationResult<SaveTeamModel>()
                : new OperationResult<SaveTeamModel>(_teamsDataConverter.ToCreateTeamModel(response.Result));
        }

        /// <summary>
        /// A plain join passes 118002 as its popup code; SwitchTeamAsync reaches the same helper
        /// with 118001.
        /// </summary>
        public Task<IOperationResult<JoinTeamResult>> JoinTeamAsync(string clanId, IViewContext viewContext,
            CancellationToken token) => JoinTeamInternalAsync(clanId, 118002, viewContext, token);

        /// <summary>
        /// Passes 111 as the popup code, the same value SwitchByInvitationAsync passes, so the
        /// popup cannot tell a plain invitation join from an invitation switch.
        /// </summary>
        public Task<IOperationResult<JoinTeamResult>> JoinByInvitationAsync(string invitationId, string teamId,
            IViewContext viewContext, CancellationToken token) =>
            JoinByInvitationInternalAsync(invitationId, teamId, viewContext, token, 111);

        public async Task<IOperationResult<JoinTeamResult>> SwitchByInvitationAsync(string invitationId,
            string teamId, IViewContext viewContext, CancellationToken token)
        {
            // Switching always leaves the current team first; if leaving is cancelled or the token
            // fires, nothing is joined and an empty result comes back.
            var result = await LeaveTeamAsync(viewContext, token);

            // Checking the token as well catches a cancellation that arrives after the leave call
            // has already finished.
            if (result.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<JoinTeamResult>();

            // The join uses AcceptInvitationAsync on the invitation id; teamId is passed along,
            // but the helper does not use it in its API call.
            var model = await JoinByInvitationInternalAsync(invitationId, teamId, viewContext, token, 111);

            // At this point the old team has already been left, so a cancelled join is reported as
            // Left, not as empty. Callers can then tell that the player is now in no team.
            if (model.IsCancelled)
                return new OperationResult<JoinTeamResult>(JoinTeamResult.Left);

            // Any join result that is not cancelled, Joined or Full alike, is passed through
            // unchanged.
            return model;
        }

        /// <summary>
        /// Returns the builder's operation result directly with no conversion; the invitation-based
        /// variant below uses the same popup code, 118010.
        /// </summary>
        public Task<IOperationResult> CancelRequestTeamAsync(string clanId, IViewContext viewContext,
            CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118010, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.CancelRequestTeamAsync(clanId), token);
        }

        /// <summary>
        /// Same chain as CancelRequestTeamAsync, but the request is named by invitation id instead
        /// of team id.
        /// </summary>
        public Task<IOperationResult> CancelRequestByInvitationAsync(string invitationId, IViewContext viewContext,
            CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118010, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.CancelRequestByInvitationAsync(invitationId), token);
        }

        /// <summary>
        /// Both switch methods call this first and read only its IsCancelled flag, so the mapping
        /// to Cancelled or Completed below is what decides whether they go on to join.
        /// </summary>
        public async Task<IOperationResult> LeaveTeamAsync(IViewContext viewContext, CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118011, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.LeaveTeamAsync(), token);

            // Only cancelled or completed is passed on; the leave call returns no body to keep.
            return operation.IsCancelled ? OperationResult.Cancelled : OperationResult.Completed;
        }

        /// <summary>
        /// The leave and the join are two separate server calls with no rollback between them,
        /// which is why a cancelled join is reported as Left.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(string clanId, IViewContext viewContext,
            CancellationToken token)
        {
            // Same order as the invitation switch: leave first, stop on cancellation, and report
            // Left if the join that follows is cancelled.
            var result = await LeaveTeamAsync(viewContext, token);

            // Returning here means the join call is never made, so the player stays out of any
            // team only if the leave had already reached the server.
            if (result.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<JoinTeamResult>();

            // Switching passes its own error code to the join, so the popup differs from a plain
            // join, which passes 118002.
            var model = await JoinTeamInternalAsync(clanId, 118001, viewContext, token);

            // Mapping the cancellation to Left here, rather than passing it on, is what tells the
            // caller that the old team is gone.
            if (model.IsCancelled)
                return new OperationResult<JoinTeamResult>(JoinTeamResult.Left);

            // Full and Joined come back as the join helper produced them.
            return model;
        }

        /// <summary>
        /// Runs silently with code 118012, so a moderation check never shows a popup to the player.
        /// </summary>
        public async Task<IOperationResult<bool>> ModerateAsync(string text, CancellationToken token)
        {
            var operation = await _strategyBuilder().ForSilentRequest(118012, null)
                .Build<TeamModerateResponse>()
                .ExecuteAsync(() => _teamsApi.ModerateAsync(text), token);

            // The result is true exactly when content.parts is empty; for example, a response that
            // lists two parts gives false.
            return operation.IsCancelled
                ? new OperationResult<bool>()
                : new OperationResult<bool>(operation.Result.content.parts.Length == 0);
        }

        /// <summary>
        /// The paging values offset and size and the name filter are passed to the API unchanged;
        /// no bounds are checked here.
        /// </summary>
        public async Task<OperationResult<TeamInviteFriendsModel>> GetInviteFriendsAsync(int offset, int size,
            string name, IViewContext viewContext,
            CancellationToken token)
        {
            var response = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118013, viewContext, token)
                .Build<TeamInviteFriendsResponse>()
                .ExecuteAsync(() => _teamsApi.GetInviteFriendsAsync(offset, size, name), token);

            // Converted without logos, so the logo cache is not touched on this path.
            return response.IsCancelled
                ? new OperationResult<TeamInviteFriendsModel>()
                : new OperationResult<TeamInviteFriendsModel>(_teamsDataConverter.ToInviteFriendsModel(response.Result));
        }

        /// <summary>
        /// FindTeamAsync and FindMatchingTeamAsync share the FindTeamResponse type and the
        /// ToFindTeamResult conversion and differ only in the API call and the popup code, 118014
        /// here and 118015 below.
        /// </summary>
        public async Task<IOperationResult<FindTeamResult>> FindTeamAsync(FindTeamModel model,
            IViewContext viewContext, CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118014, viewContext, token)
                .Build<FindTeamResponse>()
                .ExecuteAsync(() => _teamsApi.FindAsync(model), token);

            // Only a completed operation is converted, so a result that is neither completed nor
            // cancelled also comes back empty.
            return operation.IsCompleted
                ? await ConvertModelWithLogoAsync(logos => _teamsDataConverter.ToFindTeamResult(operation.Result, logos), token)
                : new OperationResult<FindTeamResult>();
        }

        /// <summary>
        /// The offset and uuid are passed to FindMatchingAsync unchanged; the result follows the
        /// same completed-only rule as FindTeamAsync.
        /// </summary>
        public async Task<IOperationResult<FindTeamResult>> FindMatchingTeamAsync(int offset, string uuid,
            IViewContext viewContext, CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118015, viewContext, token)
                .Build<FindTeamResponse>()
                .ExecuteAsync(() => _teamsApi.FindMatchingAsync(offset, uuid), token);

            return operation.IsCompleted
                ? await ConvertModelWithLogoAsync(logos => _teamsDataConverter.ToFindTeamResult(operation.Result, logos), token)
                : new OperationResult<FindTeamResult>();
        }

        /// <summary>
        /// The id array is sent as given, with popup code 118000; nothing here checks for an empty
        /// or duplicate list.
        /// </summary>
        public Task<IOperationResult> InviteFriendsAsync(string[] userIds, IViewContext viewContext,
            CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118000, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.InviteFriendsAsync(userIds), token);
        }

        /// <summary>
        /// Uses the logo cache like the other team views, so a cancelled config read empties the
        /// result too.
        /// </summary>
        public async Task<IOperationResult<ViewTeamModel>> ViewTeamAsync(string teamId, IViewContext viewContext,
            CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118016, viewContext, token)
                .Build<ViewTeamResponse>()
                .ExecuteAsync(() => _teamsApi.ViewTeamAsync(teamId), token);

            // Kept as a local so the conversion lambda captures this response.
            var viewTeamResponse = operation;

            return viewTeamResponse.IsCancelled
                ? new OperationResult<ViewTeamModel>()
                : await ConvertModelWithLogoAsync(
                        logos => _teamsDataConverter.ToViewTeamModel(viewTeamResponse.Result, logos), token);
        }

        /// <summary>
        /// Invitations carry team logos, so they are converted through the logo cache as well.
        /// </summary>
        public async Task<IOperationResult<TeamInvitationModel[]>> GetInvitationsAsync(IViewContext viewContext,
            CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118017, viewContext, token)
                .Build<TeamInvitationsResponse>()
                .ExecuteAsync(() => _teamsApi.GetUserInvitationsAsync(), token);

            var response = operation;

            return response.IsCancelled
                ? new OperationResult<TeamInvitationModel[]>()
                : await ConvertModelWithLogoAsync(logos => _teamsDataConverter.ToTeamInvitationModels(response.Result, logos), token);
        }

        /// <summary>
        /// Expression-bodied, but it runs the same chain as the other calls that return no body,
        /// with popup code 118004.
        /// </summary>
        public Task<IOperationResult> RejectUserInvitationAsync(string invitationId, IViewContext viewContext,
            CancellationToken token) =>
            _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118004, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.RejectUserInvitationAsync(invitationId), token);

        /// <summary>
        /// Pending requests are converted without logo ids.
        /// </summary>
        public async Task<OperationResult<TeamPendingRequestModel[]>> GetPendingRequestsAsync(string teamId,
            IViewContext viewContext, CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118018, viewContext, token)
                .Build<TeamPendingRequestsResponse>()
                .ExecuteAsync(() => _teamsApi.GetPendingRequestsAsync(teamId), token);

            return operation.IsCancelled
                ? new OperationResult<TeamPendingRequestModel[]>()
                : new OperationResult<TeamPendingRequestModel[]>(
                    _teamsDataConverter.ToPendingRequestsModel(operation.Result));
        }

        /// <summary>
        /// Three outcomes are possible. A completed call gives Joined. A server error 270005 runs
        /// the handler that sets isFull, is ignored by IgnoreIf and gives Full. Any other
        /// cancellation gives an empty result.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> AcceptUserRequestAsync(string userId,
            IViewContext viewContext, CancellationToken token)
        {
            // Starts false and is written only by the join-limit handler, so Full can never come
            // from any other error.
            bool isFull = false;
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteAndContinueIf<ApiResponseException>(
                    task =>
                    {
                        isFull = true;
                        return Task.CompletedTask;
                    },
                    e => e.ErrorCode == JoinLimitExceededErrorCode)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == JoinLimitExceededErrorCode)
                .ShowErrorPopupIfRecoverableException(118019, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.AcceptUserRequestAsync(userId), token);

            // The call counts as done when it completed, or when it was cancelled only because the
            // join-limit error was caught; isFull then picks Full over Joined. Any other
            // cancellation gives an empty result.
            return operation.IsCancelled && isFull || operation.IsCompleted
                ? new OperationResult<JoinTeamResult>(isFull ? JoinTeamResult.Full : JoinTeamResult.Joined)
                : new OperationResult<JoinTeamResult>();
        }

        /// <summary>
        /// Identical to AcceptUserRequestAsync except that the request is named by invitation id
        /// and the call is AcceptUserRequestByInvitationAsync; both share popup code 118019.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> AcceptUserRequestByInvitationAsync(string invitationId,
            IViewContext viewContext, CancellationToken token)
        {
            bool isFull = false;
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteAndContinueIf<ApiResponseException>(
                    task =>
                    {
                        isFull = true;
                        return Task.CompletedTask;
                    },
                    e => e.ErrorCode == JoinLimitExceededErrorCode)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == JoinLimitExceededErrorCode)
                .ShowErrorPopupIfRecoverableException(118019, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.AcceptUserRequestByInvitationAsync(invitationId), token);

            return operation.IsCancelled && isFull || operation.IsCompleted
                ? new OperationResult<JoinTeamResult>(isFull ? JoinTeamResult.Full : JoinTeamResult.Joined)
                : new OperationResult<JoinTeamResult>();
        }

        /// <summary>
        /// Shares popup code 118020 with DeclineUserRequestAsync; only the id kind and the API call
        /// differ.
        /// </summary>
        public Task<IOperationResult> DeclineUserRequestByInvitationAsync(string invitationId,
            IViewContext viewContext, CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118020, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.DeclineUserRequestByInvitationAsync(invitationId), token);
        }

        /// <summary>
        /// Passes the API's operation result back unchanged.
        /// </summary>
        public Task<IOperationResult> DeclineUserRequestAsync(string userId, IViewContext viewContext,
            CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118020, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.DeclineUserRequestAsync(userId), token);
        }

        /// <summary>
        /// The id is sent to ViewKickedNotificationsAsync, and the result carries no body.
        /// </summary>
        public Task<IOperationResult> ViewEventNotificationAsync(string id, IViewContext viewContext,
            CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118021, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.ViewKickedNotificationsAsync(id), token);
        }

        /// <summary>
        /// The user id goes to RemoveUserAsync, with popup code 118022.
        /// </summary>
        public Task<IOperationResult> RemoveMemberAsync(string userId, IViewContext viewContext,
            CancellationToken token)
        {
            return _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118022, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.RemoveUserAsync(userId), token);
        }

        /// <summary>
        /// The cost response is converted without logos.
        /// </summary>
        public async Task<IOperationResult<TeamCostModel>> GetCreationCostAsync(IViewContext viewContext,
            CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118023, viewContext, token)
                .Build<TeamCostResponse>()
                .ExecuteAsync(() => _teamsApi.GetCreationCostAsync(), token);

            return operation.IsCancelled
                ? new OperationResult<TeamCostModel>()
                : new OperationResult<TeamCostModel>(_teamsDataConverter.ToCostModel(operation.Result));
        }

        /// <summary>
        /// Three outcomes are possible. A server error 1022 sets notInTeam and gives
        /// TeamGameCycleModel.Default. A cancellation gives an empty result. Otherwise the cycle is
        /// converted with logo ids, so a cancelled logo read also gives an empty result.
        /// </summary>
        public async Task<IOperationResult<TeamGameCycleModel>> GetGameCycleAsync(IViewContext viewContext,
            CancellationToken token)
        {
            // Set only inside the not-in-team handler.
            bool notInTeam = false;
            // notInTeam is set only by the not-in-team error handler; IgnoreIf keeps that error
            // from showing a popup.
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteAndContinueIf<ApiResponseException>(
                    task =>
                    {
                        // Only sets the flag; the early return after the call does the rest.
                        notInTeam = true;
                        return Task.CompletedTask;
                    },
                    e => e.ErrorCode == PlayerIsNotInTeamErrorCode)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == PlayerIsNotInTeamErrorCode)
                .ShowErrorPopupIfRecoverableException(118024, viewContext, token)
                .Build<TeamGameCycleResponse>()
                .ExecuteAsync(() => _teamsApi.GetGameCycleAsync(), token);
            // The not-in-team error is not a failure here. It yields the default game-cycle model,
            // and this check runs before the cancellation check because the ignored error may
            // leave the operation marked as cancelled.
            if (notInTeam)
                return new OperationResult<TeamGameCycleModel>(TeamGameCycleModel.Default);

            // Reached only when the not-in-team handler did not run.
            return operation.IsCancelled
                ? new OperationResult<TeamGameCycleModel>()
                : await ConvertModelWithLogoAsync(logos => _teamsDataConverter.ToGameCycleModel(operation.Result, logos), token);
        }

        /// <summary>
        /// Silent with code 118025, so a badge refresh shows no popup.
        /// </summary>
        public async Task<IOperationResult<Dictionary<TeamBadgeIndicationType, bool>>> GetTeamIndicationsAsync(
            CancellationToken token)
        {
            var operation = await _strategyBuilder().ForSilentRequest(118025, null)
                .Build<TeamBadgeIndicationsResponse>()
                .ExecuteAsync(() => _teamsApi.GetTeamIndicationsAsync(), token);

            // The dictionary comes straight from the converter; no logos are needed.
            return operation.IsCancelled
                ? new OperationResult<Dictionary<TeamBadgeIndicationType, bool>>()
                : new OperationResult<Dictionary<TeamBadgeIndicationType, bool>>(
                    _teamsDataConverter.ToIndicationsDictionary(operation.Result));
        }

        /// <summary>
        /// The element type and the array are both nullable in the signature, so callers have to
        /// handle a null array as well as null entries.
        /// </summary>
        public async Task<IOperationResult<TeamGameCycleMilestoneModel[]?>> GetMilestonesToCollectAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(118027, viewContext, token)
                .Build<GetTeamMilestonesToCollectResponse>()
                .ExecuteAsync(() => _teamsApi.GetMilestonesToCollectAsync(), token);

            // Checking the token as well as the operation means a cancellation that comes after
            // the response arrives still gives an empty result rather than converted milestones.
            if (operation.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<TeamGameCycleMilestoneModel[]?>();

            // Builds the array by applying ToReadyToCollectMilestoneModel to
            // operation.Result.milestones through SelectArray; the ! operators only silence
            // nullable warnings and add no check at runtime.
            return new OperationResult<TeamGameCycleMilestoneModel[]?>(
                operation.Result.milestones.SelectArray(_teamsDataConverter.ToReadyToCollectMilestoneModel!)!);
        }

        /// <summary>
        /// errorCode only picks the popup shown for recoverable errors. Both invitation join paths
        /// pass 111.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> JoinByInvitationInternalAsync(string invitationId,
            string teamId, IViewContext viewContext, CancellationToken token, int errorCode)
        {
            // Written only by the join-limit handler, as in the other join helpers.
            bool isFull = false;
            // Accepting the invitation is the join itself; invitationId alone names it on the
            // server.
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteAndContinueIf<ApiResponseException>(
                    task =>
                    {
                        isFull = true;
                        return Task.CompletedTask;
                    },
                    e => e.ErrorCode == JoinLimitExceededErrorCode)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == JoinLimitExceededErrorCode)
                .ShowErrorPopupIfRecoverableException(errorCode, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.AcceptInvitationAsync(invitationId), token);

            // Same outcome rule as the other joins. A cancellation caused by the join-limit error
            // gives Full; every other cancellation gives an empty result.
            return operation.IsCancelled && isFull || operation.IsCompleted
                ? new OperationResult<JoinTeamResult>(isFull ? JoinTeamResult.Full : JoinTeamResult.Joined)
                : new OperationResult<JoinTeamResult>();
        }

        /// <summary>
        /// Uses its own popup code, 112502, instead of one from the 118000 range used by the other
        /// calls.
        /// </summary>
        public async Task<IOperationResult> CollectBonusBatchAsync(long[] bonusIds, IViewContext viewContext,
            CancellationToken token)
        {
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(112502, viewContext, token)
                .Build<CollectBonusBatchResponse>()
                .ExecuteAsync(() => _teamsApi.CollectBonusBatchAsync(bonusIds), token);

            // The batch response body is dropped. Callers learn only whether the collect finished
            // or was cancelled.
            return operation.IsCancelled ? OperationResult.Cancelled : OperationResult.Completed;
        }

        /// <summary>
        /// error only picks the popup for recoverable failures: 118002 when called from
        /// JoinTeamAsync and 118001 when called from SwitchTeamAsync.
        /// </summary>
        private async Task<IOperationResult<JoinTeamResult>> JoinTeamInternalAsync(string clanId, int error,
            IViewContext viewContext,
            CancellationToken token)
        {
            bool isFull = false;
            var operation = await _strategyBuilder().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteAndContinueIf<ApiResponseException>(
                    task =>
                    {
                        isFull = true;
                        return Task.CompletedTask;
                    },
                    e => e.ErrorCode == JoinLimitExceededErrorCode)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == JoinLimitExceededErrorCode)
                .ShowErrorPopupIfRecoverableException(error, viewContext, token)
                .Build()
                .ExecuteAsync(() => _teamsApi.JoinTeamAsync(clanId), token);

            // A cancellation caused by the join-limit error gives Full; a completed call gives
            // Joined; anything else gives an empty result.
            return operation.IsCancelled && isFull || operation.IsCompleted
                ? new OperationResult<JoinTeamResult>(isFull ? JoinTeamResult.Full : JoinTeamResult.Joined)
                : new OperationResult<JoinTeamResult>();
        }

        /// <summary>
        /// Every model that needs logo ids goes through here. If loading the logo config is
        /// cancelled, the whole result is empty even though the server call succeeded.
        /// </summary>
        private async Task<OperationResult<TModel>> ConvertModelWithLogoAsync<TModel>(
            Func<IReadOnlyList<string>, TModel> converterFunc, CancellationToken token)
        {
            // converterFunc runs only when the logo read was not cancelled, so converters never
            // receive a missing list.
            var operation = await GetAllowedLogoIdsAsync(token);
            return operation.IsCancelled
                ? new OperationResult<TModel>()
                : new OperationResult<TModel>(converterFunc(operation.Result));
        }

        /// <summary>
        /// The allowed logo ids are cached on first success for the life of this service. A failed
        /// or cancelled config read caches nothing, so the next call tries again.
        /// </summary>
        private async Task<OperationResult<IReadOnlyList<string>>> GetAllowedLogoIdsAsync(CancellationToken token)
        {
            // Once cached, the config is never read again, so later changes to the config file are
            // not seen by this instance.
            if (_allowedLogoIds != null)
                return new OperationResult<IReadOnlyList<string>>(_allowedLogoIds);

            // The config path is asked for again on every read that misses the cache. Two calls
            // that both start before the first read finishes each read the config, and the later
            // list written replaces the earlier one in the cache.
            var resultRead =
                await _configLoader.GetConfigAsync<TeamManagementConfig>(
                    _teamManagementPathResolver.GetTeamManagementConfigPath(),
                    token);

            // The ids of all categories are flattened in category order, with duplicates kept. For
            // example, categories holding [a, b] and [c] give [a, b, c]. The assignment inside the
            // expression both fills the cache and returns the same list.
            return resultRead.IsCompleted
                ? new OperationResult<IReadOnlyList<string>>(_allowedLogoIds = resultRead.Result.LogoCategories
                    .SelectMany(x => x.LogoIds)
                    .ToList())
                : new OperationResult<IReadOnlyList<string>>();
        }
    }
}
