/*
 * Turns the billing library's purchases-updated callback into a PurchaseUpdated event that carries
 * a BillingClientResult. The empty default handler lets Invoke run with no subscribers.
 * BillingClientAdapter.LaunchBillingFlow listens here for flow results.
 */
using System;
using System.Collections.Generic;
using Android.BillingClient.Api;
using Android.Runtime;

namespace InAppPurchases.GooglePlay.Adapters
{
    using Purchase = global::Android.BillingClient.Api.Purchase;

    class PurchaseUpdatedListener : Java.Lang.Object, IPurchasesUpdatedListener
    {
        public event Action<BillingClientResult> PurchaseUpdated = t => { };

        public void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchaseList)
        {
            PurchaseUpdated.Invoke(new BillingClientResult(billingResult, purchaseList));
        }
    }
}
