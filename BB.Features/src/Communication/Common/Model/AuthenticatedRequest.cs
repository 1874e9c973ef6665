/*
 * Base for request bodies that carry a session id in sid.
 */
namespace BB.Features.Communication.Common.Model
{
    public abstract class AuthenticatedRequestBase
    {
        public string sid;
    }

    public class AuthenticatedRequest : AuthenticatedRequestBase
    {
    }
}
