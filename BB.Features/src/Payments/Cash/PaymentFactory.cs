using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// Makes the payment service's payments of a store's purchases with the cash flow's extra: a
    /// new payment carries the extra it is bought with, a purchase the store reports carries an
    /// empty one that recovery fills from storage.
    /// </summary>
    public class PaymentFactory<TPurchase> : IPaymentFactory<TPurchase, PaymentExtra> where TPurchase : Purchase
    {
        public Payment<TPurchase, PaymentExtra> Create(string productName, PaymentExtra extra)
        {
            return new Payment<TPurchase, PaymentExtra>(productName, extra);
        }

        public Payment<TPurchase, PaymentExtra> Create(string productName, TPurchase purchase)
        {
            return new Payment<TPurchase, PaymentExtra>(productName, new PaymentExtra()) { Purchase = purchase };
        }
    }
}
