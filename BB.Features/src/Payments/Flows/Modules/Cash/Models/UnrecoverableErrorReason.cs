/*
 * Marker reason with no data, for which the ticket handler shows a fixed error popup.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class UnrecoverableErrorReason : CashPaymentErrorReason
    {
    }
}
