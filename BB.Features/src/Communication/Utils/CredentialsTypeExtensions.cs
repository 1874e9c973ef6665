/*
 * Maps a CredentialsType to a fixed string: Email and Phone have names, and any other value
 * returns an empty string.
 */
using BB.Features.Communication.Authentication;

namespace BB.Features.Communication.Utils
{
  public static class CredentialsTypeExtensions
  {
    public static string ToStringRepresentation(this CredentialsType @this)
    {
      switch (@this)
      {
        case CredentialsType.Email:
          return "Email";
        case CredentialsType.Phone:
          return "Phone";
        default:
          return string.Empty;
      }
    }
  }
}
