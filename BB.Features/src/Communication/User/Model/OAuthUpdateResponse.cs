/*
 * Pairs an authenticated request sending an OAuth token with a reply that carries the new token.
 */
namespace BB.Features.Communication.User.Model
{
    public class OAuthUpdateRequest : BB.Features.Communication.Common.Model.AuthenticatedRequestBase
    {
        public string oAuthToken;
    }

    public class OAuthUpdateResponse
    {
        public string newOAuthToken;
    }
}
