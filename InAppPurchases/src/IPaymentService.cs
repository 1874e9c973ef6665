using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

namespace InAppPurchases
{
    /// <summary>
    /// An interface for common API used by both In-App Purchase and In-App Subscription services.
    /// </summary>
    public interface IPaymentService : IDisposable
    {
        /// <summary>
        /// Reports whether the device or store allows payments at all, without checking any single
        /// product.
        /// </summary>
        bool CanMakePayments{ get; }

        /// <summary>
        /// Initializes underlying IPurchaseService.
        /// </summary>
        /// <returns><c>true</c>, if in app service was initialized, <c>false</c> otherwise.</returns>
        Task<bool> Initialize();

        /// <summary>
        /// Processes the payment recovery.
        /// </summary>
        /// <returns><c>true</c>, if recovery was successful, <c>false</c> otherwise.</returns>
        /// <param name="token">Cancellation token</param>
        Task<bool> RunRecovery(CancellationToken token);

        /// <summary>
        /// Gets recovery for a certain purchase.
        /// </summary>
        /// <returns><c>true</c>, if recovery was successful, <c>false</c> otherwise.</returns>
        /// <param name="productName">Product name.</param>
        /// <param name="token">Cancellation token</param>
        Task<bool> RunRecovery(string productName, CancellationToken token);
    }

    /// <summary>
    /// An interface for common API used by both In-App Purchase and In-App Subscription services.
    /// </summary>
    public interface IPaymentService<TExtra> : IPaymentService
        where TExtra : class, new()
    {
        /// <summary>
        /// Raised for each payment restored by a recovery run rather than by a direct Buy call.
        /// </summary>
        event Action<IPayment<TExtra>> PurchaseRecovered;

        /// <summary>
        /// Purchases an item by its sku product name.
        /// </summary>
        /// <returns>IPayment.</returns>
        /// <param name="productName">Sku product name for a product in the catalog.</param>
        /// <param name="extra">Additional data for item/user.</param>
        Task<IPayment<TExtra>> Buy(string productName, TExtra extra);

        /// <summary>
        /// Recovers a purchase by its sku product name.
        /// </summary>
        /// <returns>IPayment.</returns>
        /// <param name="productName">Sku product name for a product in the catalog.</param>
        /// <param name="condition">Condition to filter purchases.</param>
        Task<IPayment<TExtra>> Recover(string productName, Func<IPayment<TExtra>, bool> condition = null);

        /// <summary>
        /// Determines if a product is available for purchase or subscription.
        /// </summary>
        /// <returns>ProductAvailabilityResult.</returns>
        /// <param name="productName">Sku product name for a product in the catalog.</param>
        Task<ProductAvailabilityResult> IsAvailable(string productName);

        /// <summary>
        /// Returns the extra data kept for payments of the given product; the result may be empty.
        /// </summary>
        IEnumerable<TExtra> GetExtras(string productName);
    }
}
