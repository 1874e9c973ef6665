/*
 * String labels for where a friends action started. Because they are constants, their exact text,
 * including the spaces in "Friends Center" and "User Profile", is compiled into callers.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    public static class SocialNetworkFriendsSource
    {
        public const string Chat = "Chat";
        public const string Notification = "Notification";
        public const string FriendsCenter = "Friends Center";
        public const string UserProfile = "User Profile";
        public const string Search = "Search";
        public const string Clans = "Clans";
    }
}
