/*
 * Request reporting a single tooltip impression by its string name.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefTooltipImpressionRequestDto : ChefRequestDtoBase
    {
        public string impression;
    }
}
