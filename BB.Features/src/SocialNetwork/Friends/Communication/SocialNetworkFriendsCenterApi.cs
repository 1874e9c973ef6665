/*
 * Client for a friends service reached through an injected request conveyor. Each public method
 * pairs a static ZuulRpcAddress with an optional request-body factory and awaits the conveyor's
 * typed response. Most methods then pass that response to HandleResponseErrors, which throws
 * ApiResponseException when the response carries a serviceError. Calls with a body usually go
 * through the private MakeRequestAsync helper, while body-less calls check errors themselves. Each
 * checked call supplies its own fallback client error code; the gifting list is returned without
 * that check. Apart from the two injected dependencies, the class keeps no instance state.
 */
using ApiCommunication.Exceptions;
using BB.Features.Communication;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.SocialNetwork.Friends.Communication
{
    public class SocialNetworkFriendsCenterApi : ISocialNetworkFriendsCenterApi
    {
        /// <summary>
        /// Translates service-side error codes into client error codes, and any code not listed
        /// falls back to the generic code of the call that failed. For example, service code 7
        /// becomes 104108 whichever call raised it, while code 8 from CreateInvitationAsync becomes
        /// 104101.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, int> ServiceErrorsMapping =
            new Dictionary<int, int>
            {
                [6] = 104107,
                [7] = 104108,
                [9] = 104109,
                [10] = 104110
            };

        private const string FriendServiceEndPoint = "public/api/v1/friends";
        private const string FriendServiceV2EndPoint = "public/api/v2/friends";
        private const string InvitationsEndPoint = "public/api/v1/friends/invitations";
        private const string RelationsEndPoint = "public/api/v1/friends/relations";
        private const string SyncFriendsEndPoint = "public/api/v1/friends/externalFriendsToSync";
        /// <summary>
        /// Unlike the other bases, this path has no "api" segment, so it addresses a different
        /// route family from the friends endpoints above.
        /// </summary>
        private const string PlayingFriendsEndPoint = "public/v1/playing-friends";

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SocialNetworkFriendsCenterApi));
        /// <summary>
        /// The addresses differ in placement (ServiceApi or Zuul), HTTP method and the
        /// needSid/needAuth flags. Those that name no HttpMethod get whatever the ZuulRpcAddress
        /// constructor defaults to.
        /// </summary>
        private static readonly ZuulRpcAddress SearchUserRpc =
            new ZuulRpcAddress(
                $"{FriendServiceEndPoint}/search",
                RequestPlacement.ServiceApi,
                needAuth: true);

        private static readonly ZuulRpcAddress FriendsRpc =
            new ZuulRpcAddress(
                FriendServiceEndPoint,
                RequestPlacement.ServiceApi,
                needAuth: true);

        private static readonly ZuulRpcAddress FriendsV2Rpc =
            new ZuulRpcAddress(FriendServiceV2EndPoint, RequestPlacement.ServiceApi, needAuth: true);

        private static readonly ZuulRpcAddress GetPendingInvitationsRpc =
            new ZuulRpcAddress(
                $"{InvitationsEndPoint}/pending",
                RequestPlacement.ServiceApi,
                needAuth: true);

        /// <summary>
        /// The v1 info call goes through Zuul as POST, while the v2 call below uses ServiceApi with
        /// the default method. Both send the same FriendsCenterInfoRequest body via
        /// GetFriendInfoAsync but fall back to different codes (15101 and 15102).
        /// </summary>
        private static readonly ZuulRpcAddress InventoryRpc =
            new ZuulRpcAddress($"{FriendServiceEndPoint}/info", RequestPlacement.Zuul, HttpMethod.POST, needAuth: true);

        private static readonly ZuulRpcAddress InventoryV2Rpc =
            new ZuulRpcAddress($"{FriendServiceV2EndPoint}/info", RequestPlacement.ServiceApi, needAuth: true);

        /// <summary>
        /// Sets neither needAuth nor needSid. The gifting request instead carries the session id in
        /// its body as sid.
        /// </summary>
        private static readonly ZuulRpcAddress FriendsListForGiftCenter =
            new ZuulRpcAddress(
                $"{FriendServiceEndPoint}/gifting", RequestPlacement.Zuul, HttpMethod.POST);

        private static readonly ZuulRpcAddress CreateInvitationRpc =
            new ZuulRpcAddress($"{InvitationsEndPoint}/create", RequestPlacement.Zuul, HttpMethod.POST, needSid: true, needAuth: true);

        private static readonly ZuulRpcAddress AcceptInvitationRpc =
            new ZuulRpcAddress($"{InvitationsEndPoint}/accept", RequestPlacement.Zuul, HttpMethod.POST, needSid: true, needAuth: true);

        private static readonly ZuulRpcAddress DeclineInvitationRpc =
            new ZuulRpcAddress($"{InvitationsEndPoint}/decline", RequestPlacement.Zuul, HttpMethod.POST, needSid: true, needAuth: true);

        private static readonly ZuulRpcAddress UnfriendUserRpc =
            new ZuulRpcAddress($"{RelationsEndPoint}/break", RequestPlacement.Zuul, HttpMethod.POST, needSid: true, needAuth: true);

        private static readonly ZuulRpcAddress ViewUserInvitationsRpc =
            new ZuulRpcAddress($"{InvitationsEndPoint}/viewAll", RequestPlacement.Zuul, HttpMethod.POST, needSid: true, needAuth: true);

        private static readonly ZuulRpcAddress GetFriendsCountToSyncRpc =
            new ZuulRpcAddress($"{SyncFriendsEndPoint}/count", RequestPlacement.ServiceApi, needAuth: true);

        private static readonly ZuulRpcAddress GetFriendsToSyncRpc =
            new ZuulRpcAddress(SyncFriendsEndPoint, RequestPlacement.ServiceApi, needAuth: true);

        private static readonly ZuulRpcAddress SyncFriendsRpc =
            new ZuulRpcAddress($"{InvitationsEndPoint}/import", RequestPlacement.Zuul, HttpMethod.POST, needSid: true, needAuth: true);

        /// <summary>
        /// Written as a literal, but it equals FriendServiceEndPoint followed by "/rally/friends".
        /// </summary>
        private static readonly ZuulRpcAddress GetRallyFriendsRpc =
            new ZuulRpcAddress("public/api/v1/friends/rally/friends", RequestPlacement.ServiceApi, needAuth: true);

        private static readonly ZuulRpcAddress GetMapJoinFriendRpc =
            new ZuulRpcAddress($"{PlayingFriendsEndPoint}/lobbyJoinFriendTooltip", RequestPlacement.ServiceApi, needAuth: true, needSid: true);

        private static readonly ZuulRpcAddress SendJoinFriendTooltipViewedRpc =
            new ZuulRpcAddress($"{PlayingFriendsEndPoint}/lobbyJoinFriendTooltip/seen",
                RequestPlacement.ServiceApi, HttpMethod.POST, needAuth: true, needSid: true);

        private readonly BB.Features.Zuul.IZuulRequestConveyor _requestConveyor;
        private readonly BB.Features.Communication.ServerSession _serverSession;

        /// <summary>
        /// Only stores the dependencies; nothing is checked here, so a null conveyor surfaces as a
        /// NullReferenceException on the first request.
        /// </summary>
        public SocialNetworkFriendsCenterApi(
            BB.Features.Zuul.IZuulRequestConveyor requestConveyor,
            BB.Features.Communication.ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        /// <summary>
        /// Both GetUserAsync overloads hit the same search address with fallback code 104201. The
        /// second overload differs only in sending the instrumented request type, which also
        /// carries source.
        /// </summary>
        public Task<Models.FriendsCenterUserResponse> GetUserAsync(string userId) =>
            MakeRequestAsync<Models.FriendsCenterUserResponse>(
                SearchUserRpc,
                () => new Models.FriendsCenterUserRequest { targetUserId = userId },
                104201);

        public Task<Models.FriendsCenterUserResponse> GetUserAsync(string userId, string source) =>
            MakeRequestAsync<Models.FriendsCenterUserResponse>(
                SearchUserRpc,
                () => new Models.FriendsCenterUserInstrumentedRequest
                    { targetUserId = userId, source = source },
                104201);

        /// <summary>
        /// v1 and v2 share GetFriendsInternalAsync and its fallback code 104202. This overload
        /// passes no name, so the paged request's name stays null.
        /// </summary>
        public Task<Models.FriendsCenterFriendsResponse> GetFriendsAsync(int offset, int size) =>
            GetFriendsInternalAsync(FriendsRpc, offset, size);

        public Task<Models.FriendsCenterFriendsResponse> GetFriendsV2Async(int offset, int size, string name = null) =>
            GetFriendsInternalAsync(FriendsV2Rpc, offset, size, name);

        /// <summary>
        /// Unlike the other methods, this one never calls HandleResponseErrors, so a serviceError
        /// in the response reaches the caller as data rather than as an exception.
        /// </summary>
        public Task<GetAllFriendsForGiftingResponse> GetFriendsForGiftingAsync(FriendsFilter filter, MessageType messageType, RewardType rewardType, GiftableItem giftableItem)
        {
            // The filter is sent as its enum member name in lower case, and messageType and
            // rewardType as their integer values. The nested reward keeps rewardType as the enum
            // and always asks for an amount of 1. item_id becomes 0 when no giftable item is
            // given.
            Func<object> requestFactory = () => new GetAllFriendsRequest
            {
                sid = _serverSession.SessionId,
                filter = filter.ToString().ToLowerInvariant(),
                messageType = (int)messageType,
                rewardType = (int)rewardType,
                reward = new RewardDto
                {
                    type_id = rewardType,
                    item_id = giftableItem?.Id ?? 0,
                    amount = 1,
                }
            };

            return _requestConveyor.MakeRequestAsync<GetAllFriendsForGiftingResponse>(FriendsListForGiftCenter, requestFactory);
        }

        public async Task<Models.FriendsCenterPendingInvitationsResponse> GetPendingInvitationsAsync()
        {
            // The address-only overload is used, so no request body is built for this call.
            Models.FriendsCenterPendingInvitationsResponse response = await _requestConveyor.MakeRequestAsync<Models.FriendsCenterPendingInvitationsResponse>(GetPendingInvitationsRpc);
            HandleResponseErrors(response, GetPendingInvitationsRpc.RpcMethod, 104203);

            return response;
        }

        public Task<Friends.Models.FriendsCenterInventoryResponse> GetInventoryV2Async(string userId) => GetFriendInfoAsync(InventoryV2Rpc, userId, 15102);

        public Task<Friends.Models.FriendsCenterInventoryResponse> GetInventoryAsync(string userId) => GetFriendInfoAsync(InventoryRpc, userId, 15101);

        /// <summary>
        /// The bodies are anonymous objects. The overload without source leaves that property out
        /// of the type entirely rather than sending it as null. This holds for every invitation and
        /// unfriend pair below.
        /// </summary>
        public Task CreateInvitationAsync(string userId, string source) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                CreateInvitationRpc,
                () => new { targetUserId = userId, source },
                104101);

        public Task CreateInvitationAsync(string userId) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                CreateInvitationRpc,
                () => new { targetUserId = userId },
                104101);

        public Task AcceptInvitationAsync(string userId, string source) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                AcceptInvitationRpc,
                () => new { targetUserId = userId, source },
                104102);

        public Task AcceptInvitationAsync(string userId) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                AcceptInvitationRpc,
                () => new { targetUserId = userId },
                104102);

        public Task DeclineInvitationAsync(string userId, string source) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                DeclineInvitationRpc,
                () => new { targetUserId = userId, source },
                104103);

        public Task DeclineInvitationAsync(string userId) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                DeclineInvitationRpc,
                () => new { targetUserId = userId },
                104103);

        public Task UnfriendUserAsync(string userId, string source) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                UnfriendUserRpc,
                () => new { targetUserId = userId, source },
                104105);

        public Task UnfriendUserAsync(string userId) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                UnfriendUserRpc,
                () => new { targetUserId = userId },
                104105);

        /// <summary>
        /// The response is read only for its error; after the check passes it is discarded.
        /// </summary>
        public async Task ViewUserInvitationAsync()
        {
            Models.FriendsCenterErrorResponse response = await _requestConveyor.MakeRequestAsync<Models.FriendsCenterErrorResponse>(ViewUserInvitationsRpc);
            HandleResponseErrors(response, ViewUserInvitationsRpc.RpcMethod, 104106);
        }

        public async Task<Models.FriendsCenterSyncFriendsResponse> GetFriendsToSyncCountAsync()
        {
            // The body-less sync calls each check errors with their own fallback: 104307 for the
            // count, 104305 for the list and 104306 for the import.
            Models.FriendsCenterSyncFriendsResponse response = await _requestConveyor.MakeRequestAsync<Models.FriendsCenterSyncFriendsResponse>(GetFriendsCountToSyncRpc);
            HandleResponseErrors(response, GetFriendsCountToSyncRpc.RpcMethod, 104307);

            return response;
        }

        public async Task<Models.FriendsCenterFriendsToSyncResponse> GetFriendsToSyncAsync()
        {
            Models.FriendsCenterFriendsToSyncResponse response =
                await _requestConveyor.MakeRequestAsync<Models.FriendsCenterFriendsToSyncResponse>(GetFriendsToSyncRpc);

            HandleResponseErrors(response, GetFriendsToSyncRpc.RpcMethod, 104305);

            return response;
        }

        /// <summary>
        /// The ids are sent under the property name userIds, because the anonymous member takes the
        /// parameter's name.
        /// </summary>
        public Task SyncFriendsAsync(string[] userIds) =>
            MakeRequestAsync<Models.FriendsCenterErrorResponse>(
                SyncFriendsRpc,
                () => new { userIds },
                104306);

        public async Task<Models.FriendsCenterMapJoinDataResponse> GetMapJoinFriendDataAsync()
        {
            Models.FriendsCenterMapJoinDataResponse response =
                await _requestConveyor.MakeRequestAsync<Models.FriendsCenterMapJoinDataResponse>(GetMapJoinFriendRpc);

            // Fallback 104400 here and 104401 for the viewed notice below. The notice discards its
            // response once the check passes.
            HandleResponseErrors(response, GetMapJoinFriendRpc.RpcMethod, 104400);

            return response;
        }

        public async Task SendMapJoinTooltipViewedAsync()
        {
            Models.FriendsCenterErrorResponse response =
                await _requestConveyor.MakeRequestAsync<Models.FriendsCenterErrorResponse>(SendJoinFriendTooltipViewedRpc);

            HandleResponseErrors(response, SendJoinFriendTooltipViewedRpc.RpcMethod, 104401);
        }

        /// <summary>
        /// Always asks for the first page (offset 0) of loadSize entries.
        /// </summary>
        public async Task<InviteFriends.Models.RallyFriendsModel> GetRallyFriendsModelAsync(int loadSize)
        {
            Models.RallyFriendsResponse response = await _requestConveyor.MakeRequestAsync<Models.RallyFriendsResponse>(
                GetRallyFriendsRpc,
                () => new Models.GetNfcRallyFriendsRequest { size = loadSize, offset = 0 });
            // HandleResponseErrors returns silently on a null response, so a null here reaches the
            // next statement as a NullReferenceException. A null friendsForRally makes Select
            // throw ArgumentNullException.
            HandleResponseErrors(response, GetRallyFriendsRpc.RpcMethod, 104205);

            // Builds one FriendViewModel per rally entry from its userId and profile fields. The
            // positions the rally data does not supply are filled with null, false or
            // GiftingStateType.None. The avatar is converted through UserAvatarConverter.
            GiftCenter.Models.FriendViewModel[] friends = response.friendsForRally.Select(f => new GiftCenter.Models.FriendViewModel(
                f.userId,
                f.profile.fbId,
                null,
                null,
                f.profile.name,
                f.profile.online,
                f.profile.lastActivity,
                false,
                f.profile.frameId,
                f.profile.level,
                null,
                User.Avatar.UserAvatarConverter.ToModel(f.profile.avatar),
                GiftCenter.Models.GiftingStateType.None,
                null)).ToArray();

            int reward = response.reward;

            return new InviteFriends.Models.RallyFriendsModel(friends, reward);
        }

        /// <summary>
        /// Treats a null response or a null serviceError as success and returns without side
        /// effects. Otherwise it logs the raw service code and throws with the mapped or fallback
        /// code, plus the RPC method and the service's message. For example, code 9 from any call
        /// becomes 104109, and code 3 from GetPendingInvitationsAsync becomes 104203.
        /// </summary>
        private static void HandleResponseErrors(Models.FriendsCenterErrorResponse response, string rpcMethod, int genericErrorCode)
        {
            if (response == null)
            {
                return;
            }

            Models.FriendsCenterErrorDto error = response.serviceError;
            if (error == null)
            {
                return;
            }

            Log.Warn($"Friend center service raised error with code {error.code}");

            // TryGetValue leaves code at 0 when it fails, so the fallback assignment is what gives
            // the exception a meaningful code.
            if (!ServiceErrorsMapping.TryGetValue(error.code, out int code))
            {
                code = genericErrorCode;
            }

            throw new ApiResponseException(rpcMethod, code, error.message);
        }

        /// <summary>
        /// Shared by the v1 and v2 friend lists. The only differences between them are the address
        /// passed in and whether name is set in the paged request.
        /// </summary>
        private async Task<Models.FriendsCenterFriendsResponse> GetFriendsInternalAsync(
            ZuulRpcAddress rpcAddress,
            int offset,
            int size,
            string name = null)
        {
            Models.FriendsCenterFriendsResponse response = await _requestConveyor.MakeRequestAsync<Models.FriendsCenterFriendsResponse>(
                rpcAddress,
                () =>
                    new Models.FriendsCenterPagedRequest
                    {
                        offset = offset, size = size, name = name
                    });

            HandleResponseErrors(response, rpcAddress.RpcMethod, 104202);

            return response;
        }

        /// <summary>
        /// The user id is sent as friendId, and the caller chooses both the address and the
        /// fallback error code.
        /// </summary>
        private Task<Friends.Models.FriendsCenterInventoryResponse> GetFriendInfoAsync(
            ZuulRpcAddress address,
            string userId,
            int error) =>
            MakeRequestAsync<Friends.Models.FriendsCenterInventoryResponse>(
                address,
                () => new Models.FriendsCenterInfoRequest { friendId = userId },
                error);

        /// <summary>
        /// The constraint to FriendsCenterErrorResponse is what lets any response type be passed to
        /// HandleResponseErrors. The helper awaits the conveyor, checks for a service error using
        /// the address's RpcMethod, and returns the response unchanged when there is none.
        /// </summary>
        private async Task<TResponse> MakeRequestAsync<TResponse>(
            ZuulRpcAddress zuulRpcAddress,
            Func<object> requestFactory,
            int error)
            where TResponse : Models.FriendsCenterErrorResponse
        {
            TResponse response = await _requestConveyor.MakeRequestAsync<TResponse>(
                zuulRpcAddress,
                requestFactory);

            HandleResponseErrors(response, zuulRpcAddress.RpcMethod, error);

            return response;
        }
    }
}
