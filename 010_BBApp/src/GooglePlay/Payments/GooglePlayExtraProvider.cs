using System;
using BB.Features.Payments.Cash;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments
{
    public class GooglePlayExtraProvider :  IGooglePlayExtraProvider<PaymentExtra>
    {
        public String GetDeveloperPayload(PaymentExtra extra)
        {
            // UserId comes first and TransactionId second, joined by a colon; for UserId "bar" and
            // TransactionId "Fu" the payload is "bar:Fu". A null part becomes an empty string.
            return $"{extra.UserId}:{extra.TransactionId}";
        }
    }
}
