namespace InAppPurchases.Android.Common
{
	/// <summary>
	/// Gives the billing code the activity that store dialogs are shown over.
	/// </summary>
	public interface IActivity
	{
		global::Android.App.Activity Activity { get; }
	}
}
