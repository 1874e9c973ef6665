/*
 * Purchases a market offer by market id and offer number with a view context and a cancellation
 * token. It returns an operation result that wraps a SaveUpDataModel of the purchase model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Market.Models;
using Core;

namespace BB.Features.SaveUpGame.Market.Communication
{
	interface ISaveUpMarketCommunicationService
	{
		Task<IOperationResult<SaveUpDataModel<SaveUpMarketPurchaseModel>>> PurchaseMarketOfferAsync(int marketId, int offerNumber, IViewContext viewContext, CancellationToken token);
	}
}
