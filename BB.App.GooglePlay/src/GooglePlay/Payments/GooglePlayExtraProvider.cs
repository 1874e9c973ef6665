using System;
using BB.Features.Payments.Cash;
using InAppPurchases.GooglePlay;
using PaymentExtra = BB.Features.Payments.Flows.Modules.Cash.Core.Models.PaymentExtra;

namespace BB.App.GooglePlay.Payments
{
    public class GooglePlayExtraProvider :  IGooglePlayExtraProvider<PaymentExtra>
    {
        public String GetDeveloperPayload(PaymentExtra extra)
        {
            // UserId comes first and TransactionId second, joined by a colon; for UserId "bar" and
            // TransactionId 42 the payload is "bar:42". A null UserId becomes an empty string.
            return $"{extra.UserId}:{extra.TransactionId}";
        }
    }
}
