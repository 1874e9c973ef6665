/*
 * Declares converting a payment product DTO into a payment product.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments
{
    public interface IPaymentsConverter
    {
        PaymentProduct Convert(PaymentProductDto dto);
    }
}
