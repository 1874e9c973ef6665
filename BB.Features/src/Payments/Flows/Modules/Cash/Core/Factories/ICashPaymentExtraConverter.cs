/*
 * Declares converting a cash payment product into the PaymentExtra that accompanies its payment.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Factories
{
    internal interface ICashPaymentExtraConverter
    {
        PaymentExtra ConvertToExtra(CashPaymentProduct product);
    }
}
