/*
 * Returns a new, empty validation-values dictionary for any purchase, so redemption requests and
 * error details carry no values.
 */
using System.Collections.Generic;
using InAppPurchases;

namespace BB.Features.Payments.Cash
{
    public class PurchaseValuesProviderStub<TPurchase> : IPurchaseValuesProvider<TPurchase> where TPurchase : Purchase
    {
        public IDictionary<string, string> GetValidationValues(TPurchase purchase)
        {
            return new Dictionary<string, string>(0);
        }
    }
}
