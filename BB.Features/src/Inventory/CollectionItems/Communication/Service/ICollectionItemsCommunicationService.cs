/*
 * Declares an async request for a city's tier rewards, wrapped in an OperationResult; place
 * defaults to "collection_puzzle_default" when omitted.
 */
using BB.Features.Inventory.CollectionItems.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Communication.Service
{
	public interface ICollectionItemsCommunicationService
	{
		public Task<OperationResult<CollectionItemsGetTiersRewardsResultModel>> RequestGetTiersRewardsAsync(int cityId, CancellationToken token, string place = "collection_puzzle_default");
	}
}
