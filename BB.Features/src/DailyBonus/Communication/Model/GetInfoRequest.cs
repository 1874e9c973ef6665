/*
 * Request body for the getInfo call, carrying only the authenticated base fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyBonus.Communication.Model
{
    public class GetInfoRequest : AuthenticatedRequestBase
    {
    }
}
