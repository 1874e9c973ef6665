/*
 * Summary of friends awaiting sync; only a total count is carried.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterFriendsToSyncDto {
    public int totalCount;
  }

}
