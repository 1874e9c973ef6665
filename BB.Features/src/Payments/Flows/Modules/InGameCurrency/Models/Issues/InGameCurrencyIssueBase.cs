/*
 * Base for in-game-currency issues; it fixes the payment type recorded in diagnostics.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models.Issues
{
    internal abstract class InGameCurrencyIssueBase : PaymentIssue
    {
        protected InGameCurrencyIssueBase() : base(PaymentType.InGameCurrency)
        {
        }
    }
}
