/*
 * Sends a purchase for one offer number of a market and returns the raw response DTO.
 */
using System.Threading.Tasks;
using BB.Features.SaveUpGame.Market.Communication.Dto;

namespace BB.Features.SaveUpGame.Market.Communication
{
	interface ISaveUpMarketApi
	{
		Task<SaveUpMarketPurchaseResponseDto> PurchaseAsync(int marketId, int offerNumber);
	}
}
