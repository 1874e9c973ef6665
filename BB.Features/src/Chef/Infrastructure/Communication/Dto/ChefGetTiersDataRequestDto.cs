/*
 * Tier data request carrying only the authenticated base fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetTiersDataRequestDto : AuthenticatedRequestBase
    {
        
    }
}
