/*
 * Relation entry: a type string plus social data naming a domain.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterRelationDto {
    public string type;
    public FriendsCenterSocialDataDto socialData;
  }
}
