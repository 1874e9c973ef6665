/*
 * Logout request with no members of its own; all of them come from AuthenticatedRequestBase.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Authentication.Model
{
    public class LogoutRequest : AuthenticatedRequestBase { }
}
