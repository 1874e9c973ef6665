namespace InAppPurchases
{
    /// <summary>
    /// Available purchase platforms.
    /// </summary>
    public enum PurchaseType
    {
        /// <summary>
        /// Default when the store cannot be told; stored values must stay stable.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Native Android IAB API
        /// </summary>
        GooglePlay = 1,

        /// <summary>
        /// Any Android IAB API
        /// </summary>
        OpenIab = 2,

        /// <summary>
        /// SOOMLA Pocket App Store
        /// </summary>
        Pras = 3,

        /// <summary>
        /// Amazon IAP API 
        /// </summary>
        Amazon = 4,

        /// <summary>
        /// PayPal 
        /// </summary>
        Braintree = 5,

        /// <summary>
        /// Apple IAP API
        /// </summary>
        Apple = 6,

        /// <summary>
        /// Microsoft IAP API
        /// </summary>
        WindowsPhone8 = 7,

        /// <summary>
        /// Microsoft IAP API
        /// </summary>
        UniversalWindowsPlatform = 8,

        /// <summary>
        /// External Web API
        /// </summary>
        DotCom = 9,

        /// <summary>
        /// Facebook in-app payments.
        /// </summary>
        Facebook = 10,

        /// <summary>
        /// The names the product-sale API validates purchases of each store under.
        /// </summary>
        GooglePlayValidation = GooglePlay,
        AppleValidation = Apple,
        AmazonValidation = Amazon,
        M3TopUpProductValidation = UniversalWindowsPlatform,
    }
}
