/*
 * Maps OAuth provider types to login modes, and through those to login reasons.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Session;

namespace BB.Features.Communication.Utils
{
  public static class OAuthTypeExtensions
  {
    public static LoginMode ToLoginMode(this OAuthType type)
    {
      switch (type)
      {
        case OAuthType.Facebook:
        // Both Facebook variants share the SocialNetwork mode.
        case OAuthType.FacebookLimited: return LoginMode.SocialNetwork; 
        case OAuthType.Guest:           return LoginMode.Guest; 
        case OAuthType.OneConnect:      return LoginMode.OneConnect; 
        case OAuthType.Apple:           return LoginMode.Apple; 
        // Any type not listed maps to None.
        default:                        return LoginMode.None;
      }
    }

    /// <summary>
    /// The login reason of the login mode this OAuth type signs in with.
    /// </summary>
    public static Reason CreateLoginReason(this OAuthType type, string message, LoginData loginData)
    {
      // Guest and unmapped types reach modes with no reason, so this throws
      // ArgumentOutOfRangeException for them.
      return type.ToLoginMode().CreateLoginReason(message, loginData);
    }
  }
}
