/*
 * One friend entry in list responses: id, join data, profile and typed relations.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterFriendDto {
    public string userId;
    public FriendsCenterJoinableDto joinable;
    public FriendsCenterUserProfileDto profile;
    public FriendsCenterRelationDto[] relations;
  }
}
