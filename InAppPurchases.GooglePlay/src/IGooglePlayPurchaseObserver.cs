namespace InAppPurchases.GooglePlay
{
	/// <summary>
	/// Told of each step of the billing flow: initialization, purchase queries, the store view,
	/// purchases and their consumption.
	/// </summary>
	public interface IGooglePlayPurchaseObserver
	{
		void OnInitStarted();
		void OnInitCompleted();
		void OnInitFailed();
		void OnGetPurchasesCompleted(string response, bool recovery);
		void OnGetPurchasesFailed(string message, bool recovery);
		void OnLaunchStoreViewCompleted(string response);
		void OnLaunchStoreViewFailed(string message);
		void OnPurchaseCompleted(string response);
		void OnPurchaseCanceled(string response);
		void OnPurchaseFailed(string response, string message);
		void OnPurchaseConsumed(bool recovery);
		void OnPurchaseConsumeFailed(string message, bool recovery);
	}
}
