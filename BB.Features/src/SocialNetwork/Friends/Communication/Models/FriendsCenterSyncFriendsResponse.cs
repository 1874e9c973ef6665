/*
 * Sync-friends count reply, converted by ToSyncCountModel into FriendCenterSyncCountModel.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  // ReSharper disable once InconsistentNaming
  public class FriendsCenterSyncFriendsResponse : FriendsCenterErrorResponse {
    public int count;
  }

}
