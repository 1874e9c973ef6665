/*
 * Request to plant one seed in one spot, with a string for how it was added.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefPlantSeedRequestDto : ChefRequestDtoBase
    {
        public int spotId;
        public int seedId;
        public string methodAdded;
    }
}
