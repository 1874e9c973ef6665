/*
 * Request to process garden watering; it has no fields beyond ChefRequestDtoBase.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefProcessGardenWateringRequestDto : ChefRequestDtoBase
    {
    }
}
