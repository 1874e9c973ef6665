/*
 * Request to decline a trade offer, carrying only the base fields.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefDeclineTradeOfferRequestDto : ChefRequestDtoBase
    {
        
    }
}
