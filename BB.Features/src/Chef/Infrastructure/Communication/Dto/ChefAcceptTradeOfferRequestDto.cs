/*
 * Request to accept a trade offer, picking one reward by rewardNumber.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefAcceptTradeOfferRequestDto : ChefRequestDtoBase
    {
        public int rewardNumber;
    }
}
