/*
 * Works out whether a product name is a subscription or an in-app product by asking the billing
 * service for SKU details. It checks one item type at a time.
 */
using System;
using System.Threading.Tasks;
using InAppPurchases;
using InAppPurchases.GooglePlay;
using InAppPurchases.GooglePlay.Model;

namespace BB.App.GooglePlay.Payments
{
    public class GooglePlaySkuTypeProvider : ISkuTypeProvider
    {
        private readonly GooglePlayBillingService _billingService;

        public GooglePlaySkuTypeProvider(GooglePlayBillingService billingService)
        {
            _billingService = billingService;
        }

        public async Task<SkuType> GetSkuType(string productName)
        {

            // Subscriptions are checked first, so a product with details under both types is
            // reported as Subscription. An in-app product costs two lookups.
            if (await _billingService.GetSkuDetail(productName, ItemType.Subscription) != null)
            {
                return SkuType.Subscription;
            }
            
            if (await _billingService.GetSkuDetail(productName, ItemType.Inapp) != null)
            {
                return SkuType.Inapp;
            }

            // Reached only when neither query returns details.
            return SkuType.Unknown;
        }
    }
}
