namespace InAppPurchases
{
    /// <summary>
    /// Undefined is the zero default, so a new purchase is unclassified until its type is set.
    /// </summary>
    public enum SkuType
    {
        Undefined,
        /// <summary>
        /// App Internal Billing.
        /// </summary>
        InApp,
        /// <summary>
        /// Auto-renewable Billing Service.
        /// </summary>
        Subscription,
        Inapp = InApp,
        Unknown = Undefined
    }
}
