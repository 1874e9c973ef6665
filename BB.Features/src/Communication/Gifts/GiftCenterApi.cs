/*
 * Sends gift center and inbox calls through the request conveyor, each to a fixed server RPC
 * address. Each request is built by a factory delegate that reads the session id from the shared
 * server session. The id is therefore taken when the conveyor invokes the delegate, not when the
 * method is called. Only the gift center fetch passes true to RequestExecutionParams; every other
 * call passes false. Message sends choose between the rally and regular send addresses and derive
 * the reward amount from the message type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;
using Core.Http;

namespace BB.Features.Communication.Gifts
{
	internal class GiftCenterApi : IGiftCenterApi
	{
		/// <summary>
		/// Each address pairs a new ServerCommunicator with an endpoint path. The addresses are
		/// static, so all instances share them.
		/// </summary>
		private static readonly RpcAddress GetGiftCenterRpc = new RpcAddress(new ServerCommunicator(), "inboxes/getGiftCenter");
		private static readonly RpcAddress SendRpc          = new RpcAddress(new ServerCommunicator(), "inboxes/send");
		private static readonly RpcAddress RallySendRpc     = new RpcAddress(new ServerCommunicator(), "rally/return/send");
		private static readonly RpcAddress AcceptGiftRpc    = new RpcAddress(new ServerCommunicator(), "inboxes/acceptDailyGifts");
		private static readonly RpcAddress AcceptAllGiftsRpc    = new RpcAddress(new ServerCommunicator(), "inboxes/acceptAllDailyGifts");
		private static readonly RpcAddress AcceptMessageRpc    = new RpcAddress(new ServerCommunicator(), "inboxes/accept");

		private static readonly RpcAddress RemoveExclusionRpc    = new RpcAddress(new ServerCommunicator(), "inboxes/removeExclusion");
		private static readonly RpcAddress InstrumentMessageRpc    = new RpcAddress(new ServerCommunicator(), "inboxes/instrumentation");

		private readonly IRequestConveyor _conveyor;
		private readonly ServerSession _serverSession;
		private readonly GameSession _gameSession;
		private readonly AuthenticatedSession _authenticatedSession;

		public GiftCenterApi(
			IRequestConveyor conveyor,
			ServerSession serverSession,
			GameSession gameSession,
			AuthenticatedSession authenticatedSession)
		{
			_conveyor = conveyor;
			_serverSession = serverSession;
			_gameSession = gameSession;
			_authenticatedSession = authenticatedSession;
		}

		public Task<GiftCenterResponse> GetGiftCenterAsync()
		{
			return _conveyor.MakeRequestAsync<GiftCenterResponse>(
				GetGiftCenterRpc,
				() => new GiftCenterRequest { sid = _serverSession.SessionId},
				new RequestExecutionParams(true));
		}

		public Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(RewardType giftType, bool sendBack)
		{
			return _conveyor.MakeRequestAsync<AcceptDailyGiftsResponse>(
				AcceptGiftRpc,
				() => new AcceptDailyGiftRequest
				{
					sid = _serverSession.SessionId,
					giftType = giftType,
					sendBack = sendBack
				},
				new RequestExecutionParams(false));
		}

		public Task<AcceptDailyGiftsResponse> AcceptAllDailyGiftsAsync(RewardType[] sendBack)
		{
			// Reward types are sent as their integer values joined by commas. For example, types
			// with values 1 and 3 give "1,3", and an empty array gives an empty string.
			return _conveyor.MakeRequestAsync<AcceptDailyGiftsResponse>(
				AcceptAllGiftsRpc,
				() => new AcceptAllDailyGiftsRequest
				{
					sid = _serverSession.SessionId,
					sendBack = string.Join(",", sendBack.Select(s => (int)s))
				},
				new RequestExecutionParams(false));
		}

		public Task<AcceptCollectionGiftResponse> AcceptCollectionItemAsync(string[] messageIds)
		{
			// The factory later reads this same array instance, not a copy of it.
			var rpcStringArray = messageIds;
			return _conveyor.MakeRequestAsync<AcceptCollectionGiftResponse>(
				AcceptMessageRpc,
				() => new AcceptCollectionGiftRequest
				{
					sid = _serverSession.SessionId,
					type = "accept",
					messageIds = rpcStringArray
				},
				new RequestExecutionParams(false));
		}

		public Task<SendMessageResponse> SendMessageAsync(
			MessageType messageType, 
			string message,
			RewardType rewardType,
			int itemId)
		{
			// Convenience overload: it sends no request id and no recipients, and takes the
			// platform id from the authenticated session.
			return SendMessageAsync(null, messageType, message, null, rewardType, _authenticatedSession.PlatformId, itemId);
		}

		public Task<SendMessageResponse> SendMessageAsync(
			string requestId,
			MessageType messageType, 
			string message,
			string[] recipients,
			RewardType rewardType,
			int platformId,
			int itemId)
		{
			// Rally messages go to the rally return endpoint; every other message type goes to the
			// regular inbox send endpoint.
			var rpcAddress = messageType == MessageType.Rally ? RallySendRpc : SendRpc;
			// The sender id is read from the game session's user profile when the factory runs, at
			// the same time as the session id.
			return _conveyor.MakeRequestAsync<SendMessageResponse>(
				rpcAddress,
				() => new SendMessageRequest
				{
					sid = _serverSession.SessionId,
					sender = _gameSession.UserProfile.UserId,
					requestId = requestId,
					type = messageType,
					platform = platformId,
					message = message,
					recipients = recipients,
					reward = CreateReward(messageType, rewardType, itemId)
				},
				new RequestExecutionParams(false));
		}

		public Task<GenericMessageResponse> RemoveExclusionAsync(string messageId)
		{
			return _conveyor.MakeRequestAsync<GenericMessageResponse>(
				RemoveExclusionRpc,
				CreateGenericMessageRequest(messageId),
				new RequestExecutionParams(false));
		}

		public Task<GenericMessageResponse> InstrumentMessageAsync(string messageId)
		{
			return _conveyor.MakeRequestAsync<GenericMessageResponse>(
				InstrumentMessageRpc,
				CreateGenericMessageRequest(messageId),
				new RequestExecutionParams(false));
		}

		/// <summary>
		/// Returns a factory rather than a built request, so the session id is read when the
		/// conveyor invokes it, as in the other calls.
		/// </summary>
		private Func<object> CreateGenericMessageRequest(string messageId) =>
			() => new GenericMessageRequest
			{
				sid = _serverSession.SessionId,
				message_id = messageId
			};

		/// <summary>
		/// Amount is 1 for Gift and Request messages and 0 for any other type. For example, a Rally
		/// message yields amount 0 with the given reward type and item.
		/// </summary>
		private static Reward CreateReward(MessageType message, RewardType rewardType, int itemId)
		{
			return new Reward
			{
				amount = message == MessageType.Gift || message == MessageType.Request ? 1 : 0,
				type = rewardType,
				item = itemId,
			};
		}

	}
}
