/*
 * Empty abstract base that groups the cash-flow failure reasons under PaymentErrorReason.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal abstract class CashPaymentErrorReason : PaymentErrorReason
    {
    }
}
