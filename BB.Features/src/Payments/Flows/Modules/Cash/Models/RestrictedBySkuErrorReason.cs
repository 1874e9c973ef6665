/*
 * Data-free cash error reason for a purchase restricted by sku.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class RestrictedBySkuErrorReason : CashPaymentErrorReason
    {
        public RestrictedBySkuErrorReason()
        {
        }
    }
}
