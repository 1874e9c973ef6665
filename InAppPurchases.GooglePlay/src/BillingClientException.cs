/*
 * Used by BillingClientConnection to fault the connection task when billing setup does not
 * succeed.
 */
using System;

namespace InAppPurchases.GooglePlay
{
	public class BillingClientException : Exception
	{
		public BillingClientException()
		{
		}

		public BillingClientException(string message)
			: base(message)
		{
		}

		public BillingClientException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
