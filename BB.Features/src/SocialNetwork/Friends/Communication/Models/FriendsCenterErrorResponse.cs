/*
 * Base for friends-center responses, adding a service error object to the inherited gateway error
 * fields.
 */
using BB.Features.Zuul;

namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  public class FriendsCenterErrorResponse : GatewayZuulErrorResponse {
    public FriendsCenterErrorDto serviceError;
  }
}
