/*
 * Immutable record of a user id, a limited-access flag and an access token, all set in the
 * constructor.
 */
namespace BB.SocialNetwork
{
    public class SocialNetworkUserInfo
    {
        public readonly string Id;
        public readonly bool IsLimitedAccess;
        public readonly string AccessToken;

        public SocialNetworkUserInfo(string id, bool isLimitedAccess, string accessToken)
        {
            Id                  = id;
            IsLimitedAccess     = isLimitedAccess;
            AccessToken         = accessToken;
        }
    }
}
