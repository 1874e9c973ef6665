/*
 * Abstract root for why a payment failed; handlers match subtypes by type.
 */
namespace BB.Features.Payments.Models
{
    public abstract class PaymentErrorReason
    {
        protected PaymentErrorReason()
        {

        }
    }
}
