/*
 * Declares redeeming a product with in-game currency. It takes a product id, a purchase context
 * string and a read-only product context dictionary, and returns the sale response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication.Dtos;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication
{
    internal interface IInGameCurrencyApi
    {
        Task<ProductSaleResponse> RedeemAsync(int productId, string purchaseContext, IReadOnlyDictionary<string, object> productContext);
    }
}
