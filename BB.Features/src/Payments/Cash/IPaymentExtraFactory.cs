/*
 * Declares creating a PaymentExtra from a product model.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
    public interface IPaymentExtraFactory
    {
        PaymentExtra Create(ProductModel product);
    }
}
