/*
 * Data-free cash error reason for a purchase restricted by the client.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class RestrictedByClientErrorReason : CashPaymentErrorReason
    {
        public RestrictedByClientErrorReason()
        {
        }
    }
}
