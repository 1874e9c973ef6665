/*
 * Declares the app-server calls of the cash flow. Callers can initiate a cancellable transaction
 * from product and price details, redeem with store-specific parameters, and send a named event
 * for a transaction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Communication
{
    public interface IAppServerCashApi
    {
        Task<InitiateResponse> InitiateAsync(int productId, string productSku, string purchaseType, string purchasePrice, string purchaseCurrencyCode,
            string formattedPrice, string purchaseContext, IDictionary<string, object> context, CancellationToken token);

        /// <summary>
        /// The transaction id is nullable here, so this one method covers redeeming with or without
        /// a known transaction.
        /// </summary>
        Task<RedeemResponse> RedeemAsync(ulong? transactionId, IDictionary<string, string> storeSpecificParams);

        Task SendEventAsync(ulong transactionId, string name, string description = null);
    }
}
