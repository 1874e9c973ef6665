/*
 * Tutorial impression request for one restaurant. It derives from AuthenticatedRequestBase rather
 * than ChefRequestDtoBase.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class TutorialImpressionRequest : AuthenticatedRequestBase
    {
        public int restaurantId;
        public string impression;
    }
}
