/*
 * Holds a room's numeric id, name and optional game id, which defaults to null.
 */
namespace BB.Messaging
{
    public class RoomInfo
    {
        public readonly int RoomId;
        public readonly string RoomName;
        public readonly string GameId;

        public RoomInfo(int roomId, string roomName, string gameId = null)
        {
            RoomId = roomId;
            GameId = gameId;
            RoomName = roomName;
        }
    }
}
