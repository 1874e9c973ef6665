/*
 * Authenticated request carrying a single URL string to the server.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class SendOpenUrlRequest : AuthenticatedRequestBase
    {
        public string url;
    }
}
