namespace BB.Features.Communication.City
{
    /// <summary>
    /// Where a player enters a room from; CityConnectionSettings takes it as its join source (the
    /// legacy map panel passes the same strings).
    /// </summary>
    public enum RoomEntrancePoints
    {
        Lobby,
        FriendJoin
    }

    public static class RoomEntrancePointsExtensions
    {
        public static string ToSettingsString(this RoomEntrancePoints entrancePoint)
        {
            return entrancePoint == RoomEntrancePoints.FriendJoin ? "friend_join" : "lobby";
        }
    }
}
