/*
 * Reports whether chat is enabled from the city module data, and defines the room description that
 * the chat controller passes to its panel.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Chat;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Chat.Common
{
	internal class ChatInfoProvider : IModuleInfoProvider, IModuleCollector
	{
		public bool IsActive { get; private set; }
		public string Id => "chat";
		public ModuleType Type => ModuleType.PlugIn;

		public CollectResult Collect(CityModuleDto data)
		{
			// When game_options is null, IsActive keeps its previous value, which is false before
			// the first Collect.
			if (data.game_options != null)
				IsActive = data.game_options.chat.isActive;

			return new CollectResult(Id, Type, IsActive);
		}
	}
	internal class RoomInfo : IRoomInfoProvider
	{
		public RoomInfo(int roomId, string roomName, string gameId)
		{
			RoomId = roomId;
			RoomName = roomName;
			GameId = gameId;
		}

		/// <summary>
		/// The only settable member; it is updated as the room's player count changes, while the
		/// rest are fixed at construction.
		/// </summary>
		public int PlayersCount { get; set; }
		public int RoomId { get; }
		public string RoomName { get; }
		public string GameId { get; }
	}
}
