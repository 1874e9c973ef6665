/*
 * Request body carrying a single friend id.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterInfoRequest {
    public string friendId;
  }

}
