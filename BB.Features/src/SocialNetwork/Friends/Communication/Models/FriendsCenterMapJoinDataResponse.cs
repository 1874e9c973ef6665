/*
 * Map-join reply; a null friend makes GetFriendsCenterMapJoinDataAsync return an empty result.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterMapJoinDataResponse : FriendsCenterErrorResponse {
    public FriendsCenterMapJoinFriendDto friend;
  }

}
