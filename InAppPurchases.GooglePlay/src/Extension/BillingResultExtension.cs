/*
 * Helpers on BillingResult: checks for the Ok and UserCanceled response codes, and a one-line text
 * of the code and debug message that result ToString and exception messages use.
 */
using Android.BillingClient.Api;
using InAppPurchases.GooglePlay.Extension;

namespace InAppPurchases.GooglePlay.Extension
{
    static class BillingResultExtension
    {
        public static bool IsOk(this global::Android.BillingClient.Api.BillingResult result)
        {
            return result.ResponseCode == BillingResponseCode.Ok;
        }
        
        public static bool IsUserCanceled(this global::Android.BillingClient.Api.BillingResult result)
        {
            return result.ResponseCode == BillingResponseCode.UserCanceled;
        }

        public static string ToDebugString(this global::Android.BillingClient.Api.BillingResult result)
        {
            return $"Response code = [{result.ResponseCode}], DebugMessage = [{result.DebugMessage}]";
        }
    }
}
