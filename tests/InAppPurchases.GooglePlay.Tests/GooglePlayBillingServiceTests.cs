/*
 * Checks that the Google Play billing service, in this test build, still reports in-app support on
 * Initialize, finds no purchase and no product details, and fails a purchase with
 * BillingException.
 */
using System.Threading.Tasks;
using Android.App;
using InAppPurchases.Android.Common;
using InAppPurchases.GooglePlay;
using InAppPurchases.GooglePlay.Model;
using Xunit;

namespace InAppPurchases.GooglePlay.Tests
{
    public class GooglePlayBillingServiceTests
    {
        [Fact]
        public async Task StoreStandInReportsNothingPurchasedAndNoProductToBuy()
        {
            // The service receives an Android Activity that also acts as its own IActivity, and an
            // observer that ignores every callback.
            using var service = new GooglePlayBillingService(new GameActivity(), new NoObserver());

            var capabilities = await service.Initialize();

            Assert.True(capabilities.HasFlag(BillingServiceCapabilities.InApps));
            Assert.Null(await service.FindPurchase("coins_100", ItemType.InApp));
            Assert.Empty(await service.GetPurchases(ItemType.Subs, false));
            await Assert.ThrowsAsync<BillingException>(() => service.PurchaseProduct("coins_100", ItemType.InApp));
            Assert.Empty(service.Inventory.GetSkuDetails());
        }

        private sealed class GameActivity : Activity, IActivity
        {
            /// <summary>
            /// Explicit interface implementation: the IActivity view hands out this same object.
            /// </summary>
            Activity IActivity.Activity => this;
        }

        private sealed class NoObserver : IGooglePlayPurchaseObserver
        {
            public void OnInitStarted() { }
            public void OnInitCompleted() { }
            public void OnInitFailed() { }
            public void OnGetPurchasesCompleted(string response, bool recovery) { }
            public void OnGetPurchasesFailed(string message, bool recovery) { }
            public void OnLaunchStoreViewCompleted(string response) { }
            public void OnLaunchStoreViewFailed(string message) { }
            public void OnPurchaseCompleted(string response) { }
            public void OnPurchaseCanceled(string response) { }
            public void OnPurchaseFailed(string response, string message) { }
            public void OnPurchaseConsumed(bool recovery) { }
            public void OnPurchaseConsumeFailed(string message, bool recovery) { }
        }
    }
}
