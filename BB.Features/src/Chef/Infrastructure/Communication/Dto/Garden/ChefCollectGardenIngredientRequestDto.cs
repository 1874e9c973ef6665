/*
 * Request to collect one garden spot, with a collect-all-available flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefCollectGardenIngredientRequestDto : ChefRequestDtoBase
    {
        public int spotId;
        public bool isCollectAllAvailable;
    }
}
