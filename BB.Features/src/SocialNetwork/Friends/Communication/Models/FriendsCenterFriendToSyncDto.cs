/*
 * Minimal friend-to-sync entry holding only a user id and profile.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterFriendToSyncDto {
    public string userId;
    public FriendsCenterUserProfileDto profile;
  }

}
