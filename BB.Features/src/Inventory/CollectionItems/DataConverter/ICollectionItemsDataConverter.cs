/*
 * Declares conversion of the collection rewards response DTO into the tier rewards result model.
 */
using BB.Features.Inventory.CollectionItems.Communication.Dto;
using BB.Features.Inventory.CollectionItems.Models;

namespace BB.Features.Inventory.CollectionItems.DataConverter
{
	public interface ICollectionItemsDataConverter
	{
		public CollectionItemsGetTiersRewardsResultModel ToTiersRewardsResultModel(CollectionItemsGetRewardsResponseDto dto);
	}
}
