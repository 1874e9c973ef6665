/*
 * Base for chef requests, adding restaurantId to the authenticated base.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal abstract class ChefRequestDtoBase : AuthenticatedRequestBase
    {
        public int restaurantId;
    }
}
