/*
 * Request to plant one seed in several spots, with a select-all flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefPlantSeedsRequestDto : ChefRequestDtoBase
    {
        public int[] spotIds;
        public int seedId;
        public string methodAdded;
        public bool isSelectAll;
    }
}
