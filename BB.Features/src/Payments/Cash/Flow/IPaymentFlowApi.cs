/*
 * Declares server calls for the cash payment flow. Callers can initiate a purchase with product,
 * price and context data. They can redeem with store-specific parameters, with or without a
 * transaction id. They can also send a named event for a transaction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;

namespace BB.Features.Payments.Cash.Flow
{
    public interface IPaymentFlowApi
    {
        Task<ApiResponse<RedeemResponse>> RedeemAsync(ulong transactionId, IDictionary<string, string> storeSpecificParams);
        Task<ApiResponse<RedeemResponse>> RedeemAsync(IDictionary<string, string> storeSpecificParams);
        /// <summary>
        /// The description parameter is optional and defaults to null; only the transaction id and
        /// event name are required.
        /// </summary>
        Task EventAsync(ulong transactionId, string name, string description = null);
        Task<InitiateResponse> InitiateAsync(int productId, string productSku, string purchaseType, string purchasePrice, string purchaseCurrencyCode, string formattedPrice, string purchaseContext, Dictionary<string, object> context);
    }
}
