/*
 * Public billing entry point that turns BillingService results into checked values, observer
 * callbacks and exceptions. Product details are looked up in Inventory first; on a miss they are
 * fetched from the store and cached. PurchaseProduct uses that lookup, launches the billing flow
 * and requires exactly one purchase back. Purchase queries never return a null list. Acknowledge
 * and consume reject empty tokens and return only the response code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.BillingClient.Api;
using XLog;
using InAppPurchases.Android.Common;
using InAppPurchases.GooglePlay.Exceptions;
using InAppPurchases.GooglePlay.Model;
using InAppPurchases.GooglePlay.Extension;

namespace InAppPurchases.GooglePlay
{
	using Purchase = global::Android.BillingClient.Api.Purchase;

	public class GooglePlayBillingService : IDisposable
	{
		static readonly Logger Log = LogManager.Default.GetLogger("GooglePlayBillingService");

		readonly IGooglePlayPurchaseObserver _purchaseObserver;
		readonly BillingService              _service;

		public GooglePlayBillingService(IActivity activity, IGooglePlayPurchaseObserver purchaseObserver)
		{
			_purchaseObserver = purchaseObserver;
			_service          = new BillingService(activity.Activity, purchaseObserver);
		}

		public BillingServiceCapabilities Capabilities =>
			_service.Capabilities;

		public Inventory Inventory { get; } = new Inventory();

		public async Task<BillingServiceCapabilities> Initialize()
		{
			return await _service.Initialize().ConfigureAwait(false);
		}

		/// <summary>
		/// Outcomes are checked in order. A launch exception triggers OnLaunchStoreViewFailed and a
		/// BillingException. A user cancel gives PurchaseCanceledException. Any other non-OK code
		/// triggers OnPurchaseFailed, then an already-owned or general response exception. OK
		/// triggers OnPurchaseCompleted.
		/// </summary>
		public async Task<Purchase> PurchaseProduct(string sku, ItemType type, string developerPayload = null)
		{
			var skuDetails = await GetSkuDetail(sku, type).ConfigureAwait(false);
			if (skuDetails == null)
			{
				throw new BillingException($"Can not find product '{sku}'");
			}

			BillingClientResult result;
			try
			{
				result = await _service.LaunchBillingFlow(skuDetails).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				_purchaseObserver.OnLaunchStoreViewFailed($"{e}");

				throw new BillingException($"Purchase request failed for sku '{sku}'", e);
			}

			if (result.IsUserCancelled())
			{
				_purchaseObserver.OnPurchaseCanceled(result.ToString());

				throw new PurchaseCanceledException("Purchase is cancelled by user.", result);
			}

			if (!result.IsOk())
			{
				_purchaseObserver.OnPurchaseFailed(
					result.BillingResult.DebugMessage,
					$"Google Play returned an error response (status code: '{result.BillingResult.ResponseCode}').");

				if (result.BillingResult.ResponseCode == BillingResponseCode.ItemAlreadyOwned)
				{
					throw new PurchaseAlreadyOwnedException("Purchase already owned by user", result);
				}
				throw new PurchaseResponseException(
					$"Purchase failed for sku '{sku}', with code '{result.BillingResult.ResponseCode}'", result);
			}

			// The observer is notified before the list checks below, so it hears of completion
			// even if one of them then throws.
			_purchaseObserver.OnPurchaseCompleted(result.BillingResult.DebugMessage);

			var purchases = result.PurchaseList;
			if (purchases == null)
			{
				throw new BillingException("Purchases list is null");
			}

			// A result with, say, two purchases throws instead of returning either one.
			if (purchases.Count != 1)
			{
				throw new BillingException($"Purchase count == {purchases.Count} != 1");
			}

			return purchases[0];
		}

		public async Task<BillingResponseCode> AcknowledgePurchase(string purchaseToken)
		{
			if (string.IsNullOrEmpty(purchaseToken))
			{
				throw new BillingException("purchaseToken is null or empty string.");
			}

			var acknowledgePurchaseResult = await _service.AcknowledgePurchase(purchaseToken).ConfigureAwait(false);
			return acknowledgePurchaseResult.ResponseCode;
		}

		public async Task<BillingResponseCode> ConsumePurchase(string purchaseToken)
		{
			if (string.IsNullOrEmpty(purchaseToken))
			{
				throw new BillingException("purchaseToken is null or empty string.");
			}

			var consumeResult = await _service.ConsumePurchase(purchaseToken).ConfigureAwait(false);
			// A mismatch is only logged; the response code is still returned.
			if (consumeResult.PurchaseToken != purchaseToken)
			{
				Log.Warn($"Something went wrong purchase token for consumed product does not match request {purchaseToken} != {consumeResult.PurchaseToken}");
			}
			return consumeResult.BillingResult.ResponseCode;
		}

		/// <summary>
		/// Queries with recovery false and returns the first purchase whose Sku equals productId,
		/// or null if none does.
		/// </summary>
		public async Task<Purchase> FindPurchase(string productId, ItemType type)
		{
			var purchases = await GetPurchases(type, false).ConfigureAwait(false);
			for (var i = 0; i < purchases.Count; ++i)
			{
				if (purchases[i].Sku == productId)
				{
					return purchases[i];
				}
			}

			return null;
		}

		public async Task<IList<Purchase>> GetPurchases(ItemType type, bool recovery)
		{
			Log.Debug($"QueryPurchases with type = '{type}'.");

			var result = await _service.QueryPurchases(type).ConfigureAwait(false);

			// Only the observer learns of a failed query: the list below is still returned, so the
			// caller sees a failure as no purchases.
			if (result.IsOk())
			{
				_purchaseObserver.OnGetPurchasesCompleted(result.BillingResult.DebugMessage, recovery);
			}
			else
			{
				_purchaseObserver.OnGetPurchasesFailed(
					$"Could not query purchases type = {type}, responseCode = {result.BillingResult.ResponseCode}",
					recovery);
			}

			var list = result.PurchaseList;
			if (list == null)
			{
				list = new List<Purchase>();
			}

			return list;
		}

		/// <summary>
		/// A cache hit needs no store request. On a miss, a one-item list is queried; an empty
		/// reply returns null, which PurchaseProduct turns into a "Can not find product" error.
		/// </summary>
		public async Task<SkuDetails> GetSkuDetail(string productId, ItemType type)
		{
			var detail = Inventory.GetSkuDetails(productId, type);
			if (detail == null)
			{
				//get details from play store and cache
				var skuDetailsList = await GetAndCacheSkuDetails(new[] { productId }, type).ConfigureAwait(false);
				if (skuDetailsList.Count > 0)
				{
					detail = skuDetailsList[0];
				}
			}

			return detail;
		}

		public void Dispose()
		{
			_service.Dispose();
		}

		/// <summary>
		/// Null or empty lists are rejected before any request. Any query exception is wrapped in a
		/// BillingException, and null details become an empty list.
		/// </summary>
		async Task<IList<SkuDetails>> GetSkuDetails(IList<string> skus, ItemType type)
		{
			if (skus == null)
			{
				throw new BillingException("SKUs list should not be null.");
			}

			if (skus.Count == 0)
			{
				throw new BillingException("SKUs list should not be empty.");
			}

			QuerySkuDetailsResult skuDetailsResult;
			try
			{
				skuDetailsResult = await _service.QuerySkuDetails(skus, type).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				throw new BillingException("Request failed.", e);
			}

			Log.Debug($"Got skuDetailsResult = {skuDetailsResult.Result}");

			var list = skuDetailsResult.SkuDetails;
			if (list == null)
			{
				list = new List<SkuDetails>();
			}

			return list;
		}

		/// <summary>
		/// Each returned detail is stored in Inventory under the requested type, so later
		/// GetSkuDetail calls hit the cache.
		/// </summary>
		async Task<IList<SkuDetails>> GetAndCacheSkuDetails(IList<string> skus, ItemType type)
		{
			var skuDetailsList = await GetSkuDetails(skus, type).ConfigureAwait(false);
			foreach (var sku in skuDetailsList)
			{
				Inventory.SetSkuDetails(sku, type);
			}

			return skuDetailsList;
		}
	}
}
