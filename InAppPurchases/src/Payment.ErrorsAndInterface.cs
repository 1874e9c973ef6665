using System.Linq;
using XLog;

namespace InAppPurchases
{
    /// <summary>
    /// Errors mark payments that failed; warnings below mark payments that went through but have an
    /// issue.
    /// </summary>
    public enum PaymentError
    {
        None = 0,

        /// <summary>
        /// Product has not been provided when
        /// IsProductFulfilled returned <c>false</c>.
        /// </summary>
        ProductIsUnfulfilled = 1,

        /// <summary>
        /// An exception was thrown from Purchase().
        /// </summary>
        PurchaseFailedWithException = 2,

        /// <summary>
        /// An exception was thrown from verify.
        /// </summary>
        VerifyFailedWithException = 3,

        /// <summary>
        /// An ERROR was received from
        /// IPurchaseService.Purchase().
        /// </summary>
        PurchaseServiceError = 4,

        TransactionId = 5,

        Unfulfilled = ProductIsUnfulfilled,
    }

    /// <summary>
    /// These values describe problems after purchase that do not fail the payment.
    /// </summary>
    public enum PaymentWarning
    {
        None = 0,

        /// <summary>
        /// Underlying IPurchaseService.Fulfill() returned false.
        /// </summary>
        FulfillFailed = 1,

        /// <summary>
        /// An exception was thrown from IPurchaseService.Fulfill().
        /// </summary>
        FulfillFailedWithException = 2,

        /// <summary>
        /// An exception was thrown from IPurchaseService.IsUnfulfilled().
        /// </summary>
        CheckIsFullfilledError = 3,

        /// <summary>
        /// IBillingProductService.IsUnfulfilled() returned <c>true</c>.
        /// </summary>
        ProductIsUnfulfilled = 4,

        /// <summary>
        /// An item is already provided.
        /// </summary>
        AlreadyProvided = 5
    }

    /// <summary>
    /// Read-only view of a payment, so callers of the service cannot change its state.
    /// </summary>
    public interface IPayment<TExtra>
        where TExtra : class, new()
    {
        string ProductName { get; }
        /// <summary>
        /// Typed as the base Purchase, so callers cast to reach store-specific fields.
        /// </summary>
        Purchase Purchase { get; }
        TExtra Extra { get; }
        VerifyStatus VerifyStatus { get; }
        PaymentError Error { get; }
        string ErrorDescription { get; }
        PaymentWarning Warning { get; }
        string WarningDescription { get; }
    }
}
