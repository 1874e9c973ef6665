/*
 * Declares an async request for a city's collection rewards, tagged with a place string and
 * returning a response DTO.
 */
using BB.Features.Inventory.CollectionItems.Communication.Dto;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Communication.Api
{
	public interface ICollectionItemsApi
	{
		public Task<CollectionItemsGetRewardsResponseDto> ProcessGetRewardsResponseAsync(int cityId, string place);
	}
}
