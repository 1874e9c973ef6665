/*
 * Request for the garden watering state; it has no fields beyond ChefRequestDtoBase.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGetGardenWateringRequestDto : ChefRequestDtoBase
    {
    }
}
