/*
 * Product sale API. It reports an instrument transaction state with status and scene strings,
 * verifies a purchase by its type using store-specific parameters, checks a subscription, and
 * sells a product for in-app currency by product and component id. The first three calls take a
 * PaymentExtra. The currency sale returns its response inside a UniformResponse.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
namespace BB.Features.Communication.Payments.ProductSale
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using global::ApiCommunication.Network;
    using BB.Features.Communication.Payments.ProductSale.Model;
    using BB.Features.Payments.Cash;
    using InAppPurchases;

    public interface IProductSaleApi
    {
    	Task<InstrumentTransactionResponse> InstrumentTransactionStateAsync(PaymentExtra extra, string status, string scene);
        Task<ProductSaleResponse> VerifyPurchaseAsync(PurchaseType purchaseType, PaymentExtra extra, IDictionary<string, string> storeSpecificParams);
	    Task<ProductSaleResponse> CheckSubscriptionAsync(PaymentExtra extra);
	    Task<UniformResponse<ProductSaleResponse>> SaleInAppCurrencyAsync(int productId, ulong componentId);
    }
}
