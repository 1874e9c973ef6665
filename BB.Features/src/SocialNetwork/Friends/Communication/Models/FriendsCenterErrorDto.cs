/*
 * Service-level error payload: a message and a numeric code, nested in FriendsCenterErrorResponse.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterErrorDto {
    public string message;
    public int code;
  }
}
