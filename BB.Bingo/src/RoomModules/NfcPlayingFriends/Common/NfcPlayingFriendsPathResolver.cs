/*
 * Builds the asset path of the friend-joined notification object inside the slideout notification
 * bundle folder.
 */
namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common
{
  public class NfcPlayingFriendsPathResolver : INfcPlayingFriendsPathResolver
  {
    private const string BundleId = "dynamic/features/friend_center/slideout_notification";

    public string GetFriendJoinNotificationPath()
    {
      return $"{BundleId}/friend_joined_room_notification.object";
    }
  }
}
