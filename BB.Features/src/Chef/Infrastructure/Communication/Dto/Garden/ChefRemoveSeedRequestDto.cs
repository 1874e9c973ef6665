/*
 * Request to remove the seed from one spot, by spot id.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefRemoveSeedRequestDto : ChefRequestDtoBase
    {
        public int spotId;
    }
}
