/*
 * Sits between the public billing API and BillingClientConnection. It adds capability probing and
 * observer notifications. Each operation awaits the connection's client task, so it waits for a
 * setup in progress or restarts a dropped connection, and then forwards the call to the adapter.
 * Initialize resets Capabilities, tells the observer it started, and adds the InApps and
 * Subscriptions flags from separate adapter checks. A connection failure leads to OnInitFailed and
 * no capabilities.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using XLog;
using InAppPurchases.GooglePlay.Adapters;
using InAppPurchases.GooglePlay.Extension;
using InAppPurchases.GooglePlay.Model;

namespace InAppPurchases.GooglePlay
{
	internal class BillingService : IDisposable
	{
		static readonly Logger Log = LogManager.Default.GetLogger("BillingService");

		readonly BillingClientConnection _billingClientConnection;
		readonly IGooglePlayPurchaseObserver _purchaseObserver;

		bool _disposed;

		public BillingService(Activity activity, IGooglePlayPurchaseObserver purchaseObserver)
		{
			_purchaseObserver         = purchaseObserver;
			_billingClientConnection  = new BillingClientConnection(activity);
		}

		public BillingServiceCapabilities Capabilities { get; private set; }

		public async Task<BillingServiceCapabilities> Initialize()
		{
			Log.Debug($"BillingService: initialization...");

			// Reset first so that a failed re-initialization does not keep flags from an earlier
			// run.
			Capabilities = BillingServiceCapabilities.None;
			_purchaseObserver.OnInitStarted();

			BillingClientAdapter billingClientAdapter;
			try
			{
				billingClientAdapter = await GetClient();
			}
			catch (Exception e)
			{
				Log.Error("Failed to initialize BillingService connection. " + e.Message, e);
				_purchaseObserver.OnInitFailed();

				// Capabilities is still None at this point.
				return Capabilities;
			}

			// The two flags are tested independently. For example, in-apps supported but
			// subscriptions not gives InApps alone, and OnInitCompleted is still called.
			if (billingClientAdapter.IsReadyAndInAppsSupported())
			{
				Capabilities |= BillingServiceCapabilities.InApps;
			}
			else
			{
				Log.Error($"Billing is not supported for type '{BillingClient.SkuType.Inapp}'.");
			}

			const string feature = BillingClient.FeatureType.Subscriptions;
			var result = billingClientAdapter.IsFeatureSupported(feature);
			if (result.IsOk())
			{
				Capabilities |= BillingServiceCapabilities.Subscriptions;
			}
			else
			{
				Log.Warn($"Billing is not supported for feature {feature}. " + result.ToDebugString());
			}

			_purchaseObserver.OnInitCompleted();

			return Capabilities;
		}

		public async Task<BillingResult> AcknowledgePurchase(string purchaseToken)
		{
			Log.Info($"AcknowledgePurchase({purchaseToken})");

			// A failed setup or a disposed connection surfaces here as an exception to the caller;
			// GetClient's ObjectDisposedException becomes a faulted task of this async method.
			var adapter = await GetClient().ConfigureAwait(false);
			return await adapter.AcknowledgePurchase(purchaseToken).ConfigureAwait(false);
		}

		public async Task<ConsumeResult> ConsumePurchase(string purchaseToken)
		{
			Log.Info($"ConsumePurchase({purchaseToken})");

			var adapter = await GetClient().ConfigureAwait(false);
			return await adapter.ConsumePurchase(purchaseToken).ConfigureAwait(false);
		}

		public async Task<BillingClientResult> QueryPurchases(ItemType type)
		{
			Log.Info($"QueryPurchases({type})");

			var adapter = await GetClient().ConfigureAwait(false);
			return await adapter.QueryPurchases(type).ConfigureAwait(false);
		}

		public async Task<QuerySkuDetailsResult> QuerySkuDetails(IList<string> skuList, ItemType type)
		{
			Log.Info($"QuerySkuDetails({type})");

			var adapter = await GetClient().ConfigureAwait(false);
			return await adapter.QuerySkuDetails(skuList, type).ConfigureAwait(false);
		}

		public async Task<BillingClientResult> LaunchBillingFlow(SkuDetails skuDetails)
		{
			Log.Info($"LaunchBillingFlow({skuDetails}) sku = {skuDetails.Sku}");

			var adapter = await GetClient().ConfigureAwait(false);
			return await adapter.LaunchBillingFlow(skuDetails).ConfigureAwait(false);
		}

		/// <summary>
		/// Guarded by _disposed, so repeated calls dispose the connection only once.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			_disposed = true;
			_billingClientConnection.Dispose();
		}

		Task<BillingClientAdapter> GetClient()
		{
			return _billingClientConnection.GetClient();
		}
	}
}
