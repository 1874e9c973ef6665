/*
 * Common base for error reasons that only in-game-currency payments produce.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models
{
    internal class InGameCurrencyPaymentErrorReason : PaymentErrorReason
    {

    }
}
