/*
 * Authenticated request carrying the new email address to set.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class UpdateEmailRequest : AuthenticatedRequestBase
    {
        public string email;
    }
}
