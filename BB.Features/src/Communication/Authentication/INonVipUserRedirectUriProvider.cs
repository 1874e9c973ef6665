/*
 * Turns a redirect response string into the redirect URI for non-VIP users.
 */
namespace BB.Features.Communication.Authentication
{
    public interface INonVipUserRedirectUriProvider
    {
        string GetNonVipUserRedirectUri(string redirectResponse);
    }
}
