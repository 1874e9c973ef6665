/*
 * Bridges the billing client's connection callbacks to C# events. Each event starts with an empty
 * handler, so Invoke does not throw when nobody has subscribed.
 */
using System;
using Android.BillingClient.Api;
using Android.Runtime;

namespace InAppPurchases.GooglePlay.Adapters
{
    class BillingClientStateListener : Java.Lang.Object, IBillingClientStateListener
    {
        public event Action BillingServiceDisconnected = () => { };
        public event Action<BillingResult> BillingSetupFinished = t => { };

        public void OnBillingServiceDisconnected()
        {
            BillingServiceDisconnected.Invoke();
        }

        public void OnBillingSetupFinished(BillingResult billingResult)
        {
            BillingSetupFinished.Invoke(billingResult);
        }
    }
}
