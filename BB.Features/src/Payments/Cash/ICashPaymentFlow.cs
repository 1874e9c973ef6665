/*
 * Declares an asynchronous buy operation for a product that yields a cash payment flow result.
 */
using System.Threading.Tasks;
using BB.Features.Payments.Cash.Models;

namespace BB.Features.Payments.Cash
{
    public interface ICashPaymentFlow
    {
        Task<CashPaymentFlowResult> BuyAsync(ProductModel product);
    }
}
