using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Flow
{
    public interface IPaymentFlowInstrumentation
    {
        /// <summary>
        /// Records a status for a payment; status values are listed in TransactionStatus.
        /// </summary>
        void Instrument(string status, PaymentExtra extra, IPayment<PaymentExtra> payment = null);
    }
}
