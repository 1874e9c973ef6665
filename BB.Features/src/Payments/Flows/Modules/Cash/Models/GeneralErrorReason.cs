/*
 * Default failure reason that CashPaymentTicketBuilder.Build uses when none was set.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class GeneralErrorReason : CashPaymentErrorReason
    {
    }
}
