/*
 * Mission rewards collect request, tagged with an integer source value.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefCollectMissionRewardsRequestDto : ChefRequestDtoBase
    {
        public int source;
    }
}
