/*
 * Paging fields plus a name, the same three values GetFriendsV2Async takes.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterPagedRequest {
    public int size;
    public int offset;
    public string name;
  }

}
