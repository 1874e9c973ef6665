/*
 * Immutable friends-to-sync count, built by the converter from a FriendsCenterSyncFriendsResponse
 * in GetFriendsToSyncCountAsync.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendCenterSyncCountModel {
    public readonly int FriendsCount;

    public FriendCenterSyncCountModel(int friendsCount) {
      FriendsCount = friendsCount;
    }
  }

}
