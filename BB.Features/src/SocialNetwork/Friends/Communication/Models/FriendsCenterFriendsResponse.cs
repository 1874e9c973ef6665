/*
 * Friends page reply; GetFriendsInternalAsync hands the whole object, counts and sync summary
 * included, to ToFriendsModel.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterFriendsResponse :  FriendsCenterErrorResponse {
    public FriendsCenterFriendDto[] friends;
    public int totalOnlineCount;
    public int totalCount;
    public MitzyFriendProfileDto mitzyProfile;
    public FriendsCenterFriendsToSyncDto friendsToSync;
  }

}
