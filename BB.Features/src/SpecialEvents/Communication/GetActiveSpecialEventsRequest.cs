/*
 * Empty request for active events; only base-class fields, such as sid, are set.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.SpecialEvents.Communication
{
    internal class GetActiveSpecialEventsRequest : AuthenticatedRequestBase
    {
    }
}
