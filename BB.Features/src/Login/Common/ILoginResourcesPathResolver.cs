/*
 * Resolves resource path strings for login popups; the link-success and login paths depend on the
 * OAuth type, while the VIP-forbidden path takes no argument.
 */
using BB.Features.Communication.Authentication;

namespace BB.Features.Login.Common
{
    public interface ILoginResourcesPathResolver
    {
        string GetLoginForbiddenForNonVipUserPopupPath();
        string GetLinkSuccessPopupPath(OAuthType oAuthType);
        string GetLoginPopupPath(OAuthType oAuthType);
    }
}
