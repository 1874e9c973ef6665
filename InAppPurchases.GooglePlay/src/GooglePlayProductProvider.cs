/*
 * Builds Product price records from Google Play SKU details and keeps them in a dictionary keyed
 * by product name. GetProduct resolves one name through the SKU type provider and the billing
 * service, and caches only successful lookups. GetProducts fills the cache from details already in
 * the billing service's Inventory, without a store request. Currency symbols are found by scanning
 * JVM locales for one whose currency code matches and whose symbol appears in the formatted price.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XLog;
using Android.BillingClient.Api;

namespace InAppPurchases.GooglePlay
{
	public class GooglePlayProductProvider : IProductProvider
	{
		static readonly Logger Log = LogManager.Default.GetLogger("GooglePlayProductProvider");

		readonly GooglePlayBillingService                 _billingService;
		readonly ISkuTypeProvider                         _skuTypeProvider;
		readonly Dictionary<string, Product>              _products = new Dictionary<string, Product>();

		public GooglePlayProductProvider(GooglePlayBillingService billingService, ISkuTypeProvider skuTypeProvider)
		{
			_billingService  = billingService;
			_skuTypeProvider = skuTypeProvider;
		}

		public Task<bool> Initialize()
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// On any failure, including a null detail, it returns a Product with only its name set and
		/// caches nothing, so the next call tries again.
		/// </summary>
		public async Task<Product> GetProduct(string productName)
		{
			Product product;
			if (_products.TryGetValue(productName, out product))
			{
				return product;
			}

			product = new Product(productName);
			try
			{
				var type = await _skuTypeProvider.GetSkuType(productName).ConfigureAwait(false);
				var details = await _billingService.GetSkuDetail(productName, type.ToItemType()).ConfigureAwait(false);

				product.CurrencyCode    = details.PriceCurrencyCode;
				product.FormattedPrice  = details.Price;
				product.CurrencySymbol  = ParseCurrencySymbol(details.Price, details.PriceCurrencyCode);
				product.IsAvailable     = true;

				_products[productName] = product;
			}
			catch (Exception e)
			{
				Log.Error($"Failed to get price for [{productName}]", e);
			}

			return product;
		}

		public Task<IReadOnlyDictionary<string, Product>> GetProducts(bool forceRefresh = false)
		{
			if (forceRefresh)
			{
				_products.Clear();
			}

			// Without forceRefresh, a non-empty cache is returned as is. After a single GetProduct
			// call, that means just that one entry.
			if (_products.Count == 0)
			{
				IReadOnlyDictionary<string, SkuDetails> skuDetails;

				try
				{
					skuDetails = _billingService.Inventory.GetSkuDetails();
				}
				catch (Exception e)
				{
					Log.Error("Failed to get sku details", e);
					return Task.FromResult(_products as IReadOnlyDictionary<string, Product>);
				}

				// Worked out from the first entry only and reused for every product in the loop.
				string currencySymbol = null;
				foreach (var kvp in skuDetails)
				{
					if (currencySymbol == null)
					{
						currencySymbol = ParseCurrencySymbol(kvp.Value.Price, kvp.Value.PriceCurrencyCode);
					}

					var product = new Product(kvp.Key)
					{
						CurrencyCode    = kvp.Value.PriceCurrencyCode,
						FormattedPrice  = kvp.Value.Price,
						CurrencySymbol  = currencySymbol,
						IsAvailable     = true
					};

					_products[kvp.Key] = product;
				}
			}

			return Task.FromResult(_products as IReadOnlyDictionary<string, Product>);
		}

		/// <summary>
		/// Returns the first match, or an empty string if none. For example, price "$0.99" with
		/// code "USD" matches a USD locale whose symbol is "$". Locales whose currency lookup
		/// throws are logged and skipped.
		/// </summary>
		static string ParseCurrencySymbol(string price, string currencyCode)
		{
			var locales = Java.Util.Locale.GetAvailableLocales();
			foreach (var locale in locales)
			{
				try
				{
					var currency = Java.Util.Currency.GetInstance(locale);
					var currencySymbol = currency.GetSymbol(locale);
					if (currency.CurrencyCode.Equals(currencyCode) && price.Contains(currencySymbol))
					{
						return currencySymbol;
					}
				}
				catch (Exception e)
				{
					Log.Warn("Failed to parse Currency Symbol", e);
				}
			}

			return string.Empty;
		}
	}
}
