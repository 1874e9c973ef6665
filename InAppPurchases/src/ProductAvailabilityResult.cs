/*
 * Outcomes of a product availability check.
 */
namespace InAppPurchases
{
    public enum ProductAvailabilityResult
    {
        Available,
        NotAvailable,
        StoreNotInitialized,
        Failed,
        Ok = Available,
        /// <summary>
        /// Ok shares Available's value of 0, and Restricted is explicitly 4, following Failed at 3.
        /// </summary>
        Restricted = 4
    }
}
