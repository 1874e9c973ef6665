/*
 * Checks that the purchase values provider turns a Google Play purchase's original JSON and
 * signature into a dictionary of validation values.
 */
using System;
using NUnit.Framework;
using BB.App.GooglePlay.Payments;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.BB.App.GooglePlay.Payments.Tests
{
    class GooglePlayPurchaseValuesProviderTests
    {
        [Test()]
        public void GetValidationValuesTest()
        {
            // Both fields must be non-null, because the provider's base64 step throws on a null
            // string.
            GooglePlayPurchase purchase = new GooglePlayPurchase
            {
                PurchaseOriginalJson = "x<x",
                PurchaseSignature = "i>i"
            };

            GooglePlayPurchaseValuesProvider provider = new GooglePlayPurchaseValuesProvider();
            var values = provider.GetValidationValues(purchase);

            // Only the entry count is checked, not the encoded values.
            Assert.That(2, Is.EqualTo(values.Count));
        }
    }
}
