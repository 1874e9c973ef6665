/*
 * An exception for Facebook calls that cannot run in limited mode, with its message built from the
 * method name. For example, SendAppRequest gives "SendAppRequest is not supported in strict mode".
 */
using Facebook.Common.Exceptions;

namespace BB.Features.SocialNetwork.Facebook
{
  public class FacebookNotSupportedInLimitedModeException : FacebookException
  {
    public FacebookNotSupportedInLimitedModeException(string methodName) : base($"{methodName} is not supported in strict mode") {}
  }
}
