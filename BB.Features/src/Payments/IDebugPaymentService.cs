/*
 * Declares debug operations that fulfill one named purchase or all of them, or list them, each
 * returning a purchase array.
 */
using System.Threading.Tasks;
using InAppPurchases;

namespace BB.Features.Payments
{
    public interface IDebugPaymentService
    {
        Task<Purchase[]> FulfillAsync(string productName);
        Task<Purchase[]> FulfillAllAsync();
        Task<Purchase[]> ListAsync();
    }
}
