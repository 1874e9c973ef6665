/*
 * Builds store-specific string parameters from a purchase; contravariance lets a factory for a
 * base Purchase type serve its subtypes.
 */
using System.Collections.Generic;
using InAppPurchases;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Factories
{
    public interface ICashPaymentStoreSpecificParamsFactory<in TPurchase>
        where TPurchase : Purchase
    {
        IDictionary<string, string> CreateParams(TPurchase purchase);
    }
}
