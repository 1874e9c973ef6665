/*
 * Builds string key/value validation data from a purchase. Because the interface is contravariant
 * in TPurchase, a provider for Purchase can also stand in for any derived type.
 */
using System.Collections.Generic;
using InAppPurchases;

namespace BB.Features.Payments.Cash
{
	public interface IPurchaseValuesProvider<in TPurchase> where TPurchase : Purchase
	{
		IDictionary<string, string> GetValidationValues(TPurchase purchase);
	}
}
