/*
 * Entry point for chat moderation: reporting, blocking, muting, list queries and opening the admin
 * page. Block and mute changes go through BlockUserInternalAsync, which logs, awaits the chat API
 * call and then updates the matching set in the game session's GameInfo. IsBlocked and IsMuted
 * read those sets under the same locks, so they answer from local state, not from the server. The
 * list getters map server responses to BlockedUserModel arrays.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Environment;
using BB.Features.Chat.Communication;
using XLog;

namespace BB.Features.Chat.Moderation
{
	internal class ModerationFacade : IModerationFacade
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("ModerationFacade");
		/// <summary>
		/// One lock per list, static so every facade instance shares the same pair.
		/// </summary>
		private static readonly object BlockListSyncRoot = new object();
		private static readonly object MuteListSyncRoot = new object();

		private readonly IChatApi _chatApi;
		private readonly BB.Features.Communication.GameSession _gameSession;
		private readonly IBrowser _browser;
		private readonly Admin.IAdminPage _adminPage;

		public ModerationFacade(IChatApi chatApi, BB.Features.Communication.GameSession gameSession, IBrowser browser, Admin.IAdminPage adminPage)
		{
			_chatApi = chatApi;
			_gameSession = gameSession;
			_browser = browser;
			_adminPage = adminPage;
		}

		public Task ReportUserAsync(string userId, int roomId, string roomName, string gameId, int usersCount)
		{
			Log.Info($"Report user: `{userId}` in room `{roomId}`");
			return _chatApi.ReportUserAsync(userId, roomId, roomName, gameId, usersCount);
		}

		public Task BlockUserAsync(string userId)
		{
			// The local list is updated only once the request succeeds, so a failed request leaves
			// it as the server has it.
			return BlockUserInternalAsync(
				userId,
				() => _chatApi.BlockUserAsync(userId),
				() => _gameSession.GameInfo.BlockList.Add(userId),
				BlockListSyncRoot,
				"Block");
		}

		/// <summary>
		/// The id leaves the local block list only after the server call completes.
		/// </summary>
		public Task UnblockUserAsync(string userId)
		{
			return BlockUserInternalAsync(
				userId,
				() => _chatApi.UnblockUserAsync(userId),
				() => _gameSession.GameInfo.BlockList.Remove(userId),
				BlockListSyncRoot,
				"Unblock");
		}

		/// <summary>
		/// roomId and roomName go only to the server; the local mute list is keyed by user id
		/// alone.
		/// </summary>
		public Task MuteUserAsync(string userId, int roomId, string roomName)
		{
			return BlockUserInternalAsync(
				userId,
				() => _chatApi.MuteUserAsync(userId, roomId, roomName),
				() => _gameSession.GameInfo.MuteList.Add(userId),
				MuteListSyncRoot,
				"Mute");
		}

		public Task UnmuteUserAsync(string userId, int roomId, string roomName)
		{
			return BlockUserInternalAsync(
				userId,
				() => _chatApi.UnmuteUserAsync(userId, roomId, roomName),
				() => _gameSession.GameInfo.MuteList.Remove(userId),
				MuteListSyncRoot,
				"Unmute");
		}

		public bool IsBlocked(string userId)
		{
			lock (BlockListSyncRoot)
			{
				return _gameSession.GameInfo.BlockList.Contains(userId);
			}
		}

		public bool IsMuted(string userId)
		{
			lock (MuteListSyncRoot)
			{
				return _gameSession.GameInfo.MuteList.Contains(userId);
			}
		}

		public async Task OpenAdminPageAsync()
		{
			_browser.BrowseUri(await _adminPage.GetUrlAsync());
		}

		public async Task<Models.BlockedUserModel[]> GetBlockListAsync()
		{
			var response = await _chatApi.BlockListAsync();
			// The result keeps the server's order, with each avatar converted by
			// UserAvatarConverter.
			return response.users.Select(dto =>
				new Models.BlockedUserModel
				{
					UserId = dto.userId,
					UserName = dto.userName,
					Avatar = User.Avatar.UserAvatarConverter.ToModel(dto.avatar)
				}).ToArray();
		}

		public async Task<Models.BlockedUserModel[]> GetMuteListAsync()
		{
			var response = await _chatApi.MuteListAsync();
			return response.Select(user =>
			{
				// Joining two blank parts gives a single space, which IsNullOrWhiteSpace accepts.
				// For example, empty first and last names become the text Guest_ followed by the
				// muted user id.
				var name = user.first_name + " " + user.last_name;
				if (string.IsNullOrWhiteSpace(name))
					name = $"Guest_{user.chat_muted_user_id}";
				return new Models.BlockedUserModel
				{
					UserId = user.chat_muted_user_id,
					Avatar = User.Avatar.UserAvatarConverter.ToModel(user.avatar),
					UserName = name
				};
			}).ToArray();
		}

		private static async Task BlockUserInternalAsync(
			string userId,
			Func<Task> request,
			Action repositoryAction,
			object syncRoot,
			string actionName)
		{
			// repositoryAction runs under the lock once the request has succeeded, so the request
			// is never held under the lock.
			Log.Info($"{actionName} user: `{userId}`");
			await request();
			lock (syncRoot)
			{
				repositoryAction();
			}
		}
	}
}
