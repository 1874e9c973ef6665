namespace InAppPurchases.GooglePlay.Model
{
	/// <summary>
	/// The store's two kinds of product. Inapp and Subscription are the same values under the names
	/// the app's callers use.
	/// </summary>
	public enum ItemType
	{
		InApp,
		Subs,
		Inapp = InApp,
		Subscription = Subs
	}
}
