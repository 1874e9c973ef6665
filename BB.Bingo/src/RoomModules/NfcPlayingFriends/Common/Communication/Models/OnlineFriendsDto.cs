/*
 * Response body of the online-friends request, holding the ids of the user's online friends.
 */
namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication.Models
{
  public class OnlineFriendsDto
  {
    public string[] onlineFriendIds;
  }
}
