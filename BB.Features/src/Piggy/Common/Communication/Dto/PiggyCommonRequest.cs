/*
 * Request body for piggy calls; adds no fields to the authenticated base request.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Piggy.Common.Communication.Dto
{
    internal class PiggyCommonRequest : AuthenticatedRequestBase
    {
    }
}
