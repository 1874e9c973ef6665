/*
 * Sends the friend-related server calls: paged friend lists, rally inclusions, friend lists for
 * messaging or gifting, single friend info, invite reward collection and friends center features.
 * Each method wraps its request in a Func, so the request is built when the conveyor invokes it,
 * stamped with the current ServerSession id. The method then forwards it to a static RpcAddress.
 * Only two calls pass RequestExecutionParams: GetFriendsAsync uses the defaults, and
 * GetRallyFriendsAsync sets isErrorResponseThrowsException.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Friends.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Friends
{
	public class FriendsApi : IFriendsApi
	{
		private readonly ServerSession _serverSession;
		private readonly IRequestConveyor _conveyor;
		private readonly AuthenticatedSession _authenticatedSession;
		private static readonly RpcAddress GetFriendsRpc = new RpcAddress(new ServerCommunicator(), "friends/get");
		private static readonly RpcAddress GetRallyFriendsRpc = new RpcAddress(new ServerCommunicator(), "rally/return/inclusions");
		private static readonly RpcAddress GetAllFriendsRpc = new RpcAddress(new ServerCommunicator(), "friends/getAll");
		private static readonly RpcAddress GetFriendInfoRpc = new RpcAddress(new ServerCommunicator(), "friends/info");
		private static readonly RpcAddress GetRewardsForInvitedFriends = new RpcAddress(new ServerCommunicator(), "friends/redeemContestPoints");
		private static readonly RpcAddress GetFriendsFeatures = new RpcAddress(new ServerCommunicator(), "friendsCenter/open");

		public FriendsApi(ServerSession serverSession, IRequestConveyor conveyor, AuthenticatedSession authenticatedSession)
		{
			_serverSession = serverSession;
			_conveyor = conveyor;
			_authenticatedSession = authenticatedSession;
		}

		public Task<GetFriendsResponse> GetFriendsAsync(int start, int limit)
		{
			// start and limit are captured by the closure and sent unchanged; no validation is
			// done here.
			Func<GetFriendsRequest> requestObj = () => new GetFriendsRequest {
				sid = _serverSession.SessionId,
				start = start,
				limit = limit,
			};

			return _conveyor.MakeRequestAsync<GetFriendsResponse>(GetFriendsRpc, requestObj, new RequestExecutionParams());
		}

		public Task<GetRallyFriendsResponse> GetRallyFriendsAsync()
		{
			// type is the literal 5 on every call. platform is read from AuthenticatedSession when
			// the factory runs, not when the method is called.
			Func<GetRallyFriendsRequest> requestObj = () => new GetRallyFriendsRequest {
				sid = _serverSession.SessionId,
				type = 5,
				platform = _authenticatedSession.PlatformId
			};

			// This is the only call in this class that sets isErrorResponseThrowsException to
			// true.
			return _conveyor.MakeRequestAsync<GetRallyFriendsResponse>(GetRallyFriendsRpc, requestObj, new RequestExecutionParams(isErrorResponseThrowsException: true));
		}

		public Task<GetAllFriendsResponse> GetAllFriendsAsync(FriendsFilter filter, MessageType messageType, RewardType rewardType, GiftableItem giftableItem)
		{
			// filter is sent as the enum member name in lower case, so a member named FriendsOnly
			// would be sent as friendsonly. rewardType is sent twice: as an int and as the
			// reward's type_id. item_id falls back to 0 when giftableItem is null, and amount is
			// always 1.
			Func<GetAllFriendsRequest> requestObj = () => new GetAllFriendsRequest {
				sid = _serverSession.SessionId,
				filter = filter.ToString().ToLowerInvariant(),
				messageType = (int)messageType,
				rewardType = (int)rewardType,
				reward = new Rewards.Dto.RewardDto
				{
					type_id = rewardType,
					item_id = giftableItem?.Id ?? 0,
					amount = 1,
				}
			};

			return _conveyor.MakeRequestAsync<GetAllFriendsResponse>(GetAllFriendsRpc, requestObj);
		}

		public Task<GetFriendInfoResponse> GetFriendInfoAsync(string userId)
		{
			Func<GetFriendInfoRequest> requestObj = () => new GetFriendInfoRequest {
				sid = _serverSession.SessionId,
				user_id = userId,
			};

			return _conveyor.MakeRequestAsync<GetFriendInfoResponse>(GetFriendInfoRpc, requestObj);
		}

		public Task<GetRewardsForFriendInviteResponse> CollectRewardsForFriendsAsync(int[] rewardPackIds)
		{
			// rewardPackIds is placed in milestoneIds unchanged; this call has no other
			// parameters.
			Func<GetFriendsRewardsRequest> requestObj = () => new GetFriendsRewardsRequest {
				sid = _serverSession.SessionId,
				milestoneIds = rewardPackIds,
			};

			return _conveyor.MakeRequestAsync<GetRewardsForFriendInviteResponse>(GetRewardsForInvitedFriends, requestObj);
		}

		public Task<GetFriendsCenterFeaturesResponse> GetFriendsCenterFeaturesAsync()
		{
			// No request type exists for this call, so an anonymous object holding only sid is
			// sent through a Func<object> factory.
			Func<object> requestObj = () => new 
			{
				sid = _serverSession.SessionId
			};

			return _conveyor.MakeRequestAsync<GetFriendsCenterFeaturesResponse>(GetFriendsFeatures, requestObj);
		}
	}
}
