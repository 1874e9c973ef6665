/*
 * Checks that the Google Play extra provider builds a developer payload from a payment extra by
 * joining its user id and transaction id into one colon-separated string.
 */
using System;
using NUnit.Framework;
using BB.App.GooglePlay.Payments;
using BB.Features.Payments.Cash;
using InAppPurchases.GooglePlay;
using PaymentExtra = BB.Features.Payments.Flows.Modules.Cash.Core.Models.PaymentExtra;

namespace BB.App.GooglePlay.BB.App.GooglePlay.Payments.Tests
{
    class GooglePlayExtraProviderTests
    {
        [Test()]
        public void GetDeveloperPayloadTest()
        {
            // A numeric transaction id and a text user id make the two halves of the payload easy
            // to tell apart.
            PaymentExtra extra = new PaymentExtra
            {
                TransactionId = 42,
                UserId = "bar"
            };

            GooglePlayExtraProvider provider = new GooglePlayExtraProvider();

            String payload = provider.GetDeveloperPayload(extra);

            // The expected string pins the order: user id, then transaction id.
            Assert.That(payload, Is.EqualTo("bar:42"));
        }
    }
}
