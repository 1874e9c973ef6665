/*
 * Raw piggy requests: the data fetch, plus tutorial, purchase and close impressions. Only the
 * purchase and close impressions return a response DTO.
 */
using System.Threading.Tasks;
using BB.Features.Piggy.Common.Communication.Dto;

namespace BB.Features.Piggy.Common.Communication
{
	internal interface IPiggyApi
	{
		Task<GetPiggyDataResponseDto> GetPiggyDataAsync();

		Task SendTutorialImpressionAsync();

		Task<PiggyImpressionResponseDto> SendPurchaseImpressionAsync();

		Task<PiggyImpressionResponseDto> SendCloseImpressionAsync();
	}
}
