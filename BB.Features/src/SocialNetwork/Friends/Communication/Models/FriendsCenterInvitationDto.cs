/*
 * Pending invitation entry with a long creation timestamp, user profile and id, and a viewed flag.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterInvitationDto {
    public long creationTsMs;
    public FriendsCenterUserProfileDto profile;
    public string userId;
    public bool viewed;
  }
}
