/*
 * Internal user request that adds a source string.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models {
  internal class FriendsCenterUserInstrumentedRequest : FriendsCenterUserRequest {
    public string source;
  }
}
