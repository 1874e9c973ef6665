/*
 * Friends-to-sync list plus a cooldown flag, converted by ToFriendToSyncModel.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterFriendsToSyncResponse : FriendsCenterErrorResponse {
    public FriendsCenterFriendDto[] friends;
    public bool cooldown;
  }

}
