/*
 * Social data for a relation, holding only a domain string.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterSocialDataDto {
    public string domain;
  }
}
