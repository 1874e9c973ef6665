/*
 * Request for the garden page; it has no fields beyond ChefRequestDtoBase.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGetGardenRequestDto : ChefRequestDtoBase
    {
    }
}
