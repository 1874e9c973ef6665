/*
 * String constants naming where a city connection starts: from the lobby or by joining a friend.
 */
namespace BB.Features.Communication.City
{
    public static class CityConnectionSource
    {
        public const string Lobby = "lobby";
        public const string ToFriends = "friend_join";
    }
}
