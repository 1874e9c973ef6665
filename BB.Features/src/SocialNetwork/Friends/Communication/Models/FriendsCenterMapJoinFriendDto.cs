/*
 * Map-join friend as sent by the server, with the avatar as a UserAvatarDto and a cityId.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterMapJoinFriendDto {
    public string userId;
    public string name;
    public int frameId;
    public UserAvatarDto avatar;
    public int cityId;
  }

}
