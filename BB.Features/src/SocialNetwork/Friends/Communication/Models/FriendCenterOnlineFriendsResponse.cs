/*
 * Online-friends count reply that also carries inherited gateway and service error fields.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendCenterOnlineFriendsResponse : FriendsCenterErrorResponse {
    public int onlineFriendsCount;
  }

}
