using System;

namespace InAppPurchases.GooglePlay
{
	/// <summary>
	/// Raised when a billing request cannot be carried out or the store answers with an error.
	/// </summary>
	public class BillingException : Exception
	{
		public BillingException(string message)
			: base(message)
		{
		}

		public BillingException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Raised for sku details asked under an item type that has no cache.
	/// </summary>
	public class SkuDetailException : BillingException
	{
		public SkuDetailException(string message)
			: base(message)
		{
		}
	}
}
