/*
 * Caches store SKU details by product id in two concurrent dictionaries, one per item type, so the
 * same id can hold separate in-app and subscription entries. Lookups, checks and stores choose the
 * dictionary through GetItemCache, which throws SkuDetailException for any type other than InApp
 * or Subs.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.BillingClient.Api;

namespace InAppPurchases.GooglePlay
{
    public class Inventory
    {
        private readonly ConcurrentDictionary<string, SkuDetails> _inappDetails;
        private readonly ConcurrentDictionary<string, SkuDetails> _subsDetails;


        public Inventory()
        {
            _inappDetails = new ConcurrentDictionary<string, SkuDetails>();
            _subsDetails = new ConcurrentDictionary<string, SkuDetails>();
        }

        public IReadOnlyDictionary<string, SkuDetails> GetSkuDetails()
        {
            // Builds a new merged snapshot, sized to the sum of both counts. If a product id is in
            // both caches, the subscription details win because they are written second.
            var dictionary = new Dictionary<string, SkuDetails>(_inappDetails.Count + _subsDetails.Count);
            foreach (KeyValuePair<string, SkuDetails> inapp in _inappDetails)
            {
                dictionary[inapp.Key] = inapp.Value;
            }

            foreach (KeyValuePair<string, SkuDetails> subs in _subsDetails)
            {
                dictionary[subs.Key] = subs.Value;
            }

            return dictionary;
        }

        public SkuDetails GetSkuDetails(string productId, Model.ItemType type)
        {
            // A missing id gives the default, null, instead of throwing.
            GetItemCache(type).TryGetValue(productId, out var details);
            return details;
        }

        public bool HasSkuDetails(string productId, Model.ItemType type)
        {
            return GetItemCache(type).ContainsKey(productId);
        }

        public void SetSkuDetails(SkuDetails details, Model.ItemType type)
        {
            // Keyed by the details' own Sku, so storing the same product again replaces the
            // earlier entry.
            GetItemCache(type)[details.Sku] = details;
        }

        private ConcurrentDictionary<string, SkuDetails> GetItemCache(Model.ItemType type)
        {
            ConcurrentDictionary<string, SkuDetails> cache;
            switch (type)
            {
                case Model.ItemType.InApp:
                    cache = _inappDetails;
                    break;
                case Model.ItemType.Subs:
                    cache = _subsDetails;
                    break;
                default:
                    throw new SkuDetailException($"Invalid item type {type}");
            }

            return cache;
        }
    }
}
