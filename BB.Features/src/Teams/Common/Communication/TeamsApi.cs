/*
 * Exposes the team endpoints of the backend behind ITeamsApi by sending every call through the
 * injected IZuulRequestConveyor with a ZuulRpcAddress taken from the static fields and factories
 * at the end of the class. Responses are handled in three ways: the private MakeRequestAsync
 * overloads hand the response to HandleResponseErrors, which throws ApiResponseException with a
 * per-call fallback code or a passed-through service code; a few methods test
 * TeamsErrorResponse.code inline and throw with the raw code; the rest return the conveyor task
 * without looking at the result. GetMyTeamInfoAsync chains two requests, membership first and then
 * the team itself. The conveyor is the only instance field, and every other field is static and
 * readonly.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Models;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;

#endregion

namespace BB.Features.Teams.Common.Communication
{
	public class TeamsApi : ITeamsApi
	{
		/// <summary>
		/// Codes that HandleResponseErrors keeps as they are instead of swapping in the caller's
		/// fallback code: a response with code 1022 throws with 1022, while code 5 on
		/// GetTeamMemberAsync throws with its fallback 118003.
		/// </summary>
		private static readonly IReadOnlyList<int> ServiceErrors = new[]
		{
			1034,
			270005,
			1022
		};

		/// <summary>
		/// Every request in this class goes through this conveyor, including the status lookup that
		/// GetMyTeamInfoAsync depends on.
		/// </summary>
		private readonly IZuulRequestConveyor _requestConveyor;

		public TeamsApi(IZuulRequestConveyor requestConveyor) => _requestConveyor = requestConveyor;
		/// <summary>
		/// The token is checked once, after the membership request, and is not passed to either
		/// request. If cancellation was requested or the user has no team (myClan is null), an
		/// empty TeamDto comes back rather than null or an exception. Neither response is passed
		/// through HandleResponseErrors.
		/// </summary>
		public async Task<TeamDto> GetMyTeamInfoAsync(CancellationToken token)
		{
			var teamInfo = await GetMyTeamStatusAsync();
			if (!token.IsCancellationRequested && teamInfo.myClan != null)
			{
				var dto = await _requestConveyor.MakeRequestAsync<TeamDto>(GetTeamRpcFunc(teamInfo.myClan.clanId));
				// The role comes from the membership response and overwrites whatever role field
				// the team response filled in.
				dto.role = teamInfo.myClan.role;
				return dto;
			}

			return new TeamDto();
		}

		/// <summary>
		/// Goes straight to the conveyor, so an error code in the response does not throw here.
		/// </summary>
		public Task<GetTeamIdResponse> GetMyTeamStatusAsync() =>
			_requestConveyor.MakeRequestAsync<GetTeamIdResponse>(GetMyTeamId);

		/// <summary>
		/// Falls back to 118003 unless the service code is one of ServiceErrors.
		/// </summary>
		public Task<TeamUserResponse> GetTeamMemberAsync(string teamId, string userId) =>
			MakeRequestAsync<TeamUserResponse>(GetTeamMemberRpcFunc(teamId, userId), 118003);

		public Task<SaveTeamResponse> CreateTeamAsync(TeamModel model)
		{
			// The body is built lazily by the delegate, which reads model.Restrictions, so a null
			// Restrictions throws only once the delegate runs. The type is the enum member name
			// upper-cased, so a member named Public is sent as "PUBLIC".
			return MakeRequestAsync<SaveTeamResponse>(CreateTeamRpc, () => new CreateTeamRequest
			{
				avatarId = model.LogoId,
				description = model.Description,
				name = model.Name,
				type = model.Type.ToString().ToUpper(),
				joinRestrictions = new TeamJoinRestrictions
				{
					minLevelToJoin = model.Restrictions.MinLevelToJoin
				}
			}, 118008);
		}

		/// <summary>
		/// Sends the same body fields as CreateTeamAsync, but to an address built from model.Id and
		/// without HandleResponseErrors, so an error code in the response does not throw.
		/// </summary>
		public Task<SaveTeamResponse> UpdateTeamAsync(TeamModel model)
		{
			return _requestConveyor.MakeRequestAsync<SaveTeamResponse>(UpdateTeamRpc(model.Id),
				() => new UpdateTeamRequest
				{
					name = model.Name,
					avatarId = model.LogoId,
					description = model.Description,
					type = model.Type.ToString().ToUpper(),
					joinRestrictions = new TeamJoinRestrictions
					{
						minLevelToJoin = model.Restrictions.MinLevelToJoin
					}
				});
		}

		/// <summary>
		/// A null response means success. A response with a code throws with that raw code, which
		/// is not mapped through ServiceErrors, and a response without a code returns normally.
		/// joinTeamRpc supplies only RpcMethod for the exception, and the request uses a second
		/// address built from the same clanId.
		/// </summary>
		public async Task JoinTeamAsync(string clanId)
		{
			var joinTeamRpc = JoinTeamRpcFunc(clanId);
			var response = await _requestConveyor.MakeRequestAsync<TeamsErrorResponse>(
				JoinTeamRpcFunc(clanId),
				() => new {});
			if (response == null) return; //No errors on service side
			if (response.code.HasValue) throw new ApiResponseException(joinTeamRpc.RpcMethod, (long) response.code);
		}

		/// <summary>
		/// Same null and code handling as JoinTeamAsync, but one address serves both the request
		/// and the exception.
		/// </summary>
		public async Task AcceptInvitationAsync(string invitationId)
		{
			var acceptInvitationRpcFunc = AcceptInvitationRpcFunc(invitationId);
			var response = await _requestConveyor.MakeRequestAsync<TeamsErrorResponse>(
				acceptInvitationRpcFunc,
				() => new {});
			if (response == null) return;
			if (response.code.HasValue) throw new ApiResponseException(acceptInvitationRpcFunc.RpcMethod, (long) response.code);
		}

		/// <summary>
		/// This call and the two below send an empty body and discard the GatewayZuulErrorResponse,
		/// so the returned task gives no view of service-side errors.
		/// </summary>
		public Task CancelRequestTeamAsync(string clanId) =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(CancelTeamRpcFunc(clanId), () => new { });

		public Task CancelRequestByInvitationAsync(string invitationId) =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(CancelRequestByInvitationRpcFunc(invitationId), () => new { });

		public Task LeaveTeamAsync() =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(LeaveTeamRpc, () => new {});

		/// <summary>
		/// The request wraps the text in a single moderation part. The response is returned
		/// unchecked, so callers must inspect it themselves.
		/// </summary>
		public Task<TeamModerateResponse> ModerateAsync(string text)
		{
			return _requestConveyor.MakeRequestAsync<TeamModerateResponse>(ModerateRpc, () => CreateModerateRequest(text));
		}

		/// <summary>
		/// offset, size and name go into a request placed with RequestPlacement.Url, whereas
		/// FindAsync below sends its request as a body.
		/// </summary>
		public Task<TeamInviteFriendsResponse> GetInviteFriendsAsync(int offset, int size, string name)
		{
			return MakeRequestAsync<TeamInviteFriendsResponse>(GetInviteFriendsRpc, () => new TeamInviteFriendsRequest
			{
				offset = offset,
				size = size,
				name = name
			}, 118013);
		}

		public Task<FindTeamResponse> FindAsync(FindTeamModel model)
		{
			return MakeRequestAsync<FindTeamResponse>(FindRpc, () => new FindTeamRequest
			{
				searchPhrase = model.SearchPhrase,
				offset = model.Offset
			}, 118014);
		}

		public Task<FindTeamResponse> FindMatchingAsync(int offset, string uuid)
		{
			return MakeRequestAsync<FindTeamResponse>(FindMatchingRpc, () => new FindMatchingTeamRequest
			{
				offset = offset,
				searchUuid = uuid
			}, 118015);
		}

		/// <summary>
		/// The anonymous object gives the request a single property named userIds that holds the
		/// array.
		/// </summary>
		public Task InviteFriendsAsync(string[] userIds) =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(InviteFriendsRpc, () => new { userIds });

		public Task<ViewTeamResponse> ViewTeamAsync(string teamId) =>
			MakeRequestAsync<ViewTeamResponse>(ViewRpcFunc(teamId), 118016);

		public Task<TeamPendingRequestsResponse> GetPendingRequestsAsync(string teamId) =>
			MakeRequestAsync<TeamPendingRequestsResponse>(GetPendingRequestsRpcFunc(teamId), 118018);

		public Task<TeamInvitationsResponse> GetUserInvitationsAsync() => MakeRequestAsync<TeamInvitationsResponse>(MeInvitationsRpc, 118017);

		/// <summary>
		/// Typed as TeamsErrorResponse, but nothing reads the code, so a failed reject still
		/// completes normally.
		/// </summary>
		public Task RejectUserInvitationAsync(string invitationId) =>
			_requestConveyor.MakeRequestAsync<TeamsErrorResponse>(MeInvitationsRejectRpcFunc(invitationId));

		/// <summary>
		/// Same pattern as JoinTeamAsync: a null response is success, and a code throws with its
		/// raw value.
		/// </summary>
		public async Task AcceptUserRequestAsync(string userId)
		{
			var joinTeamRpc = AcceptUserRequestRpcFunc(userId);
			var response = await _requestConveyor.MakeRequestAsync<TeamsErrorResponse>(AcceptUserRequestRpcFunc(userId));
			if (response == null) return;   //No error on services side
			if (response.code.HasValue) throw new ApiResponseException(joinTeamRpc.RpcMethod, (long)response.code);
		}
		
		/// <summary>
		/// Accept and decline by invitation share one body: null returns, and a code throws with
		/// the raw value under this address's RpcMethod.
		/// </summary>
		public async Task AcceptUserRequestByInvitationAsync(string invitationId)
		{
			var acceptRequestRpc = AcceptUserRequestByInvitationRpcFunc(invitationId);
			var response = await _requestConveyor.MakeRequestAsync<TeamsErrorResponse>(acceptRequestRpc);
			if (response == null) return;
			if (response.code.HasValue) throw new ApiResponseException(acceptRequestRpc.RpcMethod, (long)response.code);
		}
		
		public async Task DeclineUserRequestByInvitationAsync(string invitationId)
		{
			var declineRequestRpc = DeclineUserRequestByInvitationRpcFunc(invitationId);
			var response = await _requestConveyor.MakeRequestAsync<TeamsErrorResponse>(declineRequestRpc);
			if (response == null) return;
			if (response.code.HasValue) throw new ApiResponseException(declineRequestRpc.RpcMethod, (long)response.code);
		}

		/// <summary>
		/// This call and the two below pass no body and ignore the response.
		/// </summary>
		public Task DeclineUserRequestAsync(string userId) =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(DeclineUserRequestRpcFunc(userId));

		public Task ViewKickedNotificationsAsync(string id) =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(ConfirmMessageRequestRpcFunc(id));

		public Task RemoveUserAsync(string userId) =>
			_requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(KickUserRequestRpcFunc(userId));

		public Task<TeamCostResponse> GetCreationCostAsync() => MakeRequestAsync<TeamCostResponse>(CreationCostRpc, 118023);

		public Task<TeamGameCycleResponse> GetGameCycleAsync() => MakeRequestAsync<TeamGameCycleResponse>(GameCycleRpc, 118024);
		
		public Task<TeamBadgeIndicationsResponse> GetTeamIndicationsAsync() => MakeRequestAsync<TeamBadgeIndicationsResponse>(GetTeamIndicationsRpcFunc, 118025);

		public Task<GetTeamMilestonesToCollectResponse> GetMilestonesToCollectAsync() => MakeRequestAsync<GetTeamMilestonesToCollectResponse>(GetMilestonesToCollectRpc, 118027);

		/// <summary>
		/// Uses fallback 112502 rather than the 1180xx codes of the other team calls, and sends the
		/// ids in a request body.
		/// </summary>
		public Task<CollectBonusBatchResponse> CollectBonusBatchAsync(long[] bonusIds) => MakeRequestAsync<CollectBonusBatchResponse>(CollectBonusBatchRpcAddress, () => new CollectBonusBatchRequest { bonusIds = bonusIds }, 112502);
		
		#region private

		/// <summary>
		/// Wraps the text as the only part, with string.Empty as the second argument of the part.
		/// </summary>
		private static TeamModerateRequest CreateModerateRequest(string text)
		{
			return new TeamModerateRequest(new ModerateContentRequestDto(new[]
			{
				new ModeratePartRequestDto(text, string.Empty)
			}));
		}
		
		/// <summary>
		/// Both overloads differ only in whether a request-body delegate is forwarded. The
		/// TeamsErrorResponse constraint guarantees that HandleResponseErrors can read code.
		/// </summary>
		private async Task<TResponse> MakeRequestAsync<TResponse>(ZuulRpcAddress zuulRpcAddress, int error) where TResponse : TeamsErrorResponse
		{
			var response = await _requestConveyor.MakeRequestAsync<TResponse>(zuulRpcAddress);
			HandleResponseErrors(response, zuulRpcAddress.RpcMethod, error);
			return response;
		}
		
		private async Task<TResponse> MakeRequestAsync<TResponse>(ZuulRpcAddress zuulRpcAddress, System.Func<object> requestFunc, int error) where TResponse : TeamsErrorResponse
		{
			var response = await _requestConveyor.MakeRequestAsync<TResponse>(zuulRpcAddress, requestFunc);
			HandleResponseErrors(response, zuulRpcAddress.RpcMethod, error);
			return response;
		}

		/// <summary>
		/// A null response or one with no code counts as success. Otherwise the exception carries
		/// the service code when it is listed in ServiceErrors, or else the caller's fallback: a
		/// code of 270005 stays 270005, and any unlisted code becomes, say, 118016 for
		/// ViewTeamAsync.
		/// </summary>
		private static void HandleResponseErrors(TeamsErrorResponse response, string rpcMethod, int genericErrorCode)
		{
			if (response == null) return;
			if (response.code.HasValue)
			{
				if (ServiceErrors.Any(x => x == response.code)) genericErrorCode = response.code.Value;
				throw new ApiResponseException(rpcMethod, genericErrorCode);
			}
		}
		#endregion

		#region const

		/// <summary>
		/// ClansUrl, UsersUrl and ContentUrl share the clans-api/public/v2 prefix, ClansFacadeUrl
		/// is a separate public/v1 path, and ConfirmMessageUrl sits under clans-api/client.
		/// </summary>
		private const string ClansUrl = "clans-api/public/v2/clans";
		private const string UsersUrl = "clans-api/public/v2/users";
		private const string ContentUrl = "clans-api/public/v2/content";
		private const string ClansFacadeUrl = "public/v1/clans";
		private const string ConfirmMessageUrl = "clans-api/client/user/confirmMessage";

		/// <summary>
		/// Plain fields build one address per process and reuse it. Func fields build a new address
		/// on every call so that an id can go into the path. The trailing booleans are passed
		/// straight to ZuulRpcAddress and differ from endpoint to endpoint, so copy them from a
		/// similar endpoint when adding one.
		/// </summary>
		private static readonly ZuulRpcAddress CreateTeamRpc = new ZuulRpcAddress(ClansFacadeUrl, RequestPlacement.Body, HttpMethod.Post, false, true);
		private static readonly System.Func<string, ZuulRpcAddress> UpdateTeamRpc = clanId => new ZuulRpcAddress($"{ClansUrl}/{clanId}", RequestPlacement.Body, HttpMethod.Put, true, false);
		/// <summary>
		/// The one-argument constructor leaves placement, method and flags to ZuulRpcAddress
		/// defaults, and GetMyTeamId below does the same.
		/// </summary>
		private static readonly System.Func<string, ZuulRpcAddress> GetTeamRpcFunc = clanId => new ZuulRpcAddress($"{ClansUrl}/{clanId}");
		private static readonly ZuulRpcAddress LeaveTeamRpc = new ZuulRpcAddress($"{ClansUrl}/my/leave", RequestPlacement.Body, HttpMethod.Post, true, false);
		private static readonly ZuulRpcAddress GetMyTeamId = new ZuulRpcAddress($"{UsersUrl}/me/clans");
		private static readonly ZuulRpcAddress ModerateRpc = new ZuulRpcAddress($"{ContentUrl}/moderate", RequestPlacement.Body, HttpMethod.Post);
		private static readonly ZuulRpcAddress GetInviteFriendsRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/friends", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly ZuulRpcAddress FindRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/search", RequestPlacement.Body, HttpMethod.Post, false, true);
		private static readonly ZuulRpcAddress FindMatchingRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/match", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly ZuulRpcAddress InviteFriendsRpc = new ZuulRpcAddress($"{ClansUrl}/my/invites", RequestPlacement.Body, HttpMethod.Put);
		private static readonly System.Func<string, string, ZuulRpcAddress> GetTeamMemberRpcFunc = (clanId, userId) => new ZuulRpcAddress($"{ClansFacadeUrl}/{clanId}/members/{userId}", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly ZuulRpcAddress MeInvitationsRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/invites", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly System.Func<string, ZuulRpcAddress> MeInvitationsRejectRpcFunc = invitationId => new ZuulRpcAddress($"{UsersUrl}/me/invites/{invitationId}/reject", RequestPlacement.Url, HttpMethod.Put, true, false);
		private static readonly ZuulRpcAddress CreationCostRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/creationCost", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly ZuulRpcAddress GameCycleRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/game-cycle", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly ZuulRpcAddress GetMilestonesToCollectRpc = new ZuulRpcAddress($"{ClansFacadeUrl}/game-cycle/rewards", RequestPlacement.Url, HttpMethod.Get, false, true);
		
		/// <summary>
		/// Ids are inserted into the path as given, with no escaping, so an id containing '/'
		/// changes the path.
		/// </summary>
		private static readonly System.Func<string, ZuulRpcAddress> JoinTeamRpcFunc = clanId => new ZuulRpcAddress($"{ClansUrl}/{clanId}/join", RequestPlacement.Body, HttpMethod.Post, true, true);
		private static readonly System.Func<string, ZuulRpcAddress> CancelTeamRpcFunc = clanId => new ZuulRpcAddress($"{ClansUrl}/{clanId}/request/cancel", RequestPlacement.Body, HttpMethod.Post, true);
		private static readonly System.Func<string, ZuulRpcAddress> ViewRpcFunc = clanId => new ZuulRpcAddress($"{ClansFacadeUrl}/{clanId}/view", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly System.Func<string, ZuulRpcAddress> GetPendingRequestsRpcFunc = clanId => new ZuulRpcAddress($"{ClansFacadeUrl}/{clanId}/requests", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly System.Func<string, ZuulRpcAddress> AcceptUserRequestRpcFunc = userId => new ZuulRpcAddress($"{ClansUrl}/my/members/{userId}/confirm", RequestPlacement.Body, HttpMethod.Post, true, true);
		private static readonly System.Func<string, ZuulRpcAddress> DeclineUserRequestRpcFunc = userId => new ZuulRpcAddress($"{ClansUrl}/my/members/{userId}/reject", RequestPlacement.Body, HttpMethod.Post, true, true);
		private static readonly System.Func<string, ZuulRpcAddress> ConfirmMessageRequestRpcFunc = id => new ZuulRpcAddress($"{ConfirmMessageUrl}/{id}", RequestPlacement.Body, HttpMethod.Post, false, true);
		private static readonly System.Func<string, ZuulRpcAddress> KickUserRequestRpcFunc = userId => new ZuulRpcAddress($"{ClansUrl}/my/members/{userId}/kick", RequestPlacement.Body, HttpMethod.Post, true, true);
		/// <summary>
		/// Despite the Func suffix, this is a single shared address, not a factory.
		/// </summary>
		private static readonly ZuulRpcAddress GetTeamIndicationsRpcFunc = new ZuulRpcAddress($"{ClansFacadeUrl}/indicators", RequestPlacement.Url, HttpMethod.Get, false, true);
		private static readonly System.Func<string, ZuulRpcAddress> AcceptInvitationRpcFunc = invitationId => new ZuulRpcAddress($"{UsersUrl}/me/invites/{invitationId}/accept", RequestPlacement.Url, HttpMethod.Put, true, true);
		/// <summary>
		/// Targets the same path as MeInvitationsRejectRpcFunc, but passes true as the final flag
		/// where that factory passes false.
		/// </summary>
		private static readonly System.Func<string, ZuulRpcAddress> CancelRequestByInvitationRpcFunc = invitationId => new ZuulRpcAddress($"{UsersUrl}/me/invites/{invitationId}/reject", RequestPlacement.Url, HttpMethod.Put, true, true);
		private static readonly System.Func<string, ZuulRpcAddress> AcceptUserRequestByInvitationRpcFunc = invitationId => new ZuulRpcAddress($"{ClansUrl}/my/manage/invites/{invitationId}/accept", RequestPlacement.Body, HttpMethod.Put, true, true);
		private static readonly System.Func<string, ZuulRpcAddress> DeclineUserRequestByInvitationRpcFunc = invitationId => new ZuulRpcAddress($"{ClansUrl}/my/manage/invites/{invitationId}/reject", RequestPlacement.Body, HttpMethod.Put, true, true);
		private static readonly ZuulRpcAddress CollectBonusBatchRpcAddress = new ZuulRpcAddress($"{ClansFacadeUrl}/rewards/collect", RequestPlacement.Body, HttpMethod.Post, false, true);
		#endregion
	}
}
