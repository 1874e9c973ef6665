/*
 * Collect-all garden request; it has no fields beyond ChefRequestDtoBase.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefCollectAllGardenIngredientsRequestDto : ChefRequestDtoBase
    {
    }
}
