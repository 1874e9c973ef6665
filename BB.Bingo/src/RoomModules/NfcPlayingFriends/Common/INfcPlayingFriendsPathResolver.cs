/*
 * Supplies one content path string, the one for the friend-join notification.
 */
namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common
{
    public interface INfcPlayingFriendsPathResolver
    {
        string GetFriendJoinNotificationPath();
    }
}
