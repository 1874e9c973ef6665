/*
 * Exposes the room id and name given at construction, plus a player count read from the session's
 * PlayerIds on every access.
 */
using BB.Features.Chat;
using BB.Slots.Common.Data;

namespace BB.Slots.Features.Chat
{
    internal class SlotRoomInfoProvider : IRoomInfoProvider
    {
        private readonly ISlotUserSession _userSession;

        public int PlayersCount => _userSession.PlayerIds.Count;
        public int RoomId { get; }
        public string RoomName { get; }
        public string GameId { get; }
        
        public SlotRoomInfoProvider(int roomId, string roomName, ISlotUserSession userSession)
        {
            _userSession = userSession;
            RoomId = roomId;
            RoomName = roomName;
        }
    }
}
