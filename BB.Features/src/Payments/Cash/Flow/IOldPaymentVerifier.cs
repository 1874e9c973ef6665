/*
 * Declares asynchronous verification of a payment whose purchase is a Purchase subtype and which
 * carries a PaymentExtra.
 */
using System.Threading.Tasks;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Flow
{
    public interface IOldPaymentVerifier<TPurchase>
        where TPurchase : Purchase
    {
        Task VerifyAsync(Payment<TPurchase, PaymentExtra> payment);
    }
}
