/*
 * Holds a Google Play BillingResult for derived result types. It exposes the result's Ok and
 * user-cancelled checks and its debug text through the BillingResultExtension helpers, so callers
 * need not compare response codes themselves.
 */
using Android.BillingClient.Api;
using InAppPurchases.GooglePlay.Extension;

namespace InAppPurchases.GooglePlay.Adapters
{
    public abstract class BillingClientResultBase
    {
        public readonly BillingResult BillingResult;

        protected BillingClientResultBase(BillingResult billingResult)
        {
            BillingResult = billingResult;
        }

        public bool IsOk()
        {
            return BillingResult.IsOk();
        }

        public bool IsUserCancelled()
        {
            return BillingResult.IsUserCanceled();
        }

        public override string ToString()
        {
            return BillingResult.ToDebugString();
        }
    }
}
