/*
 * Authenticated request carrying one flag string, answered by SetFlagResponse.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class SetFlagRequest : AuthenticatedRequestBase
    {
        public string flag;
    }
}
