/*
 * Payment flow API. InitiateAsync starts a purchase from a product id, SKU, purchase type, context
 * string and context dictionary. RedeemAsync has overloads with and without a transaction id.
 * EventAsync records a named event for a transaction, and its description is optional with a
 * default of null.
 */
namespace BB.Features.Communication.Payments.PaymentFlow
{
    using global::ApiCommunication.Network;
    using BB.Features.Communication.Payments.PaymentFlow.Model;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IPaymentFlowApi
    {
        Task<InitiateResponse> InitiateAsync(int productId, string productSku, string purchaseType, string purchaseContext, Dictionary<string, object> context);
        Task<ApiResponse<RedeemResponse>> RedeemAsync(ulong transactionId, IDictionary<string, string> storeSpecificParams);

        /// <summary>
        /// This overload takes only store-specific parameters and no transaction id.
        /// </summary>
        Task<ApiResponse<RedeemResponse>> RedeemAsync(IDictionary<string, string> storeSpecificParams);

        Task<UniformResponse<EventResponse>> EventAsync(ulong transactionId, string name, string decription = null);
    }
}
