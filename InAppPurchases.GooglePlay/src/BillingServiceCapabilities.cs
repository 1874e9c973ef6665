using System;

namespace InAppPurchases.GooglePlay
{
	/// <summary>
	/// What the connected store supports; None when the connection failed. Billing counts as
	/// available when in-app billing is; BillingUnavailable is a flag no store result carries.
	/// </summary>
	[Flags]
	public enum BillingServiceCapabilities
	{
		None = 0,
		InApps = 1,
		Subscriptions = 2,
		BillingUnavailable = 4,
		InAppAvailable = InApps,
		SubscriptionsAvailable = Subscriptions,
		BillingAvailable = InApps
	}
}
