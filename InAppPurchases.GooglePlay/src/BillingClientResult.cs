using System.Collections.Generic;
using Android.BillingClient.Api;
using InAppPurchases.GooglePlay.Adapters;

namespace InAppPurchases.GooglePlay
{
	using Purchase = global::Android.BillingClient.Api.Purchase;

	/// <summary>
	/// A store result together with the purchases it reported; the list may be null when the store
	/// sent none.
	/// </summary>
	public class BillingClientResult : BillingClientResultBase
	{
		public readonly IList<Purchase> PurchaseList;

		public BillingClientResult(BillingResult billingResult, IList<Purchase> purchaseList)
			: base(billingResult)
		{
			PurchaseList = purchaseList;
		}
	}
}
