/*
 * Maps a communication-layer LoginMode onto an authentication OAuthType value.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication;

namespace BB.Features.Login
{
    public interface ILoginModeConverter
    {
        OAuthType ConvertToOAuthType(LoginMode loginMode);
    }
}
