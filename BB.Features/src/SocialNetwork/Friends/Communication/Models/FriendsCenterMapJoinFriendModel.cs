/*
 * Immutable map-join friend returned by GetFriendsCenterMapJoinDataAsync through the converter's
 * CreateMapJoinModel; every field is set once in the constructor, and the avatar is a
 * UserAvatarModel where FriendsCenterMapJoinFriendDto carries a UserAvatarDto.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.SocialNetwork.Friends.Communication.Models {

  public class FriendsCenterMapJoinFriendModel {
    public readonly string UserId;
    public readonly string UserName;
    public readonly int FrameId;
    public readonly UserAvatarModel AvatarModel;
    public readonly int JoinCityId;

    public FriendsCenterMapJoinFriendModel(string userId, string userName, int frameId, UserAvatarModel avatarModel, int joinCityId) {
      UserId = userId;
      UserName = userName;
      FrameId = frameId;
      AvatarModel = avatarModel;
      JoinCityId = joinCityId;
    }
  }

}
