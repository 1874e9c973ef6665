/*
 * Contract for the payment-flow server calls. Initiate starts a purchase and yields a transaction
 * id. Event reports named events against that id. Redeem sends store parameters, either for a
 * known transaction id or without one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication.Payments.PaymentFlow.Model;

namespace BB.Features.Communication.Payments.PaymentFlow
{
    public interface IPaymentFlowApi
    {
        Task<ApiResponse<RedeemResponse>> RedeemAsync(ulong transactionId, IDictionary<string, string> storeSpecificParams);
        Task<ApiResponse<RedeemResponse>> RedeemAsync(IDictionary<string, string> storeSpecificParams);
        Task<UniformResponse<EventResponse>> EventAsync(ulong transactionId, string name, string description = null);
        Task<InitiateResponse> InitiateAsync(int productId, string productSku, string purchaseType, string purchaseContext, Dictionary<string, object> context);
    }
}
