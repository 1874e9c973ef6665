/*
 * Gives each billing lifecycle callback shown here an empty body: init, getting purchases,
 * launching the store view, purchasing and consuming. Events reported through this observer are
 * accepted and ignored.
 */
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments
{
    public class GooglePlayPurchaseObserver : IGooglePlayPurchaseObserver
    {
        public void OnInitStarted() { }
        public void OnInitCompleted() { }
        public void OnInitFailed() { }
        public void OnGetPurchasesCompleted(string response, bool recovery) { }
        public void OnGetPurchasesFailed(string message, bool recovery) { }
        public void OnLaunchStoreViewCompleted(string response) { }
        public void OnLaunchStoreViewFailed(string message) { }
        /// <summary>
        /// The response and message strings passed to purchase callbacks are neither stored nor
        /// parsed.
        /// </summary>
        public void OnPurchaseCompleted(string response) { }
        public void OnPurchaseCanceled(string response) { }
        public void OnPurchaseFailed(string response, string message) { }
        public void OnPurchaseConsumed(bool recovery) { }
        public void OnPurchaseConsumeFailed(string message, bool recovery) { }
    }
}
