/*
 * Request with only the authenticated base fields and no payload of its own.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefEconomyChangeImpressionRequest : AuthenticatedRequestBase
    {
    }
}
