/*
 * Exceptions that carry the BillingClientResult of a failed billing call and append its debug text
 * to the message. The two subclasses let callers tell user cancellation and already-owned items
 * apart from other errors, as GooglePlayPurchaseService.Purchase does by catching them before the
 * base type.
 */
using InAppPurchases.GooglePlay.Adapters;
using JetBrains.Annotations;

namespace InAppPurchases.GooglePlay.Exceptions
{
    public class PurchaseResponseException : BillingException
    {
        public readonly BillingClientResult Result;

        public PurchaseResponseException(string message, BillingClientResult result)
            : base($"{message}. BillingResult={result}")
        {
            Result = result;
        }
    }

    public class PurchaseCanceledException : PurchaseResponseException
    {
        public PurchaseCanceledException(string message, BillingClientResult result) : base(message, result)
        {
        }
    }

    public class PurchaseAlreadyOwnedException : PurchaseResponseException
    {
        public PurchaseAlreadyOwnedException(string message, BillingClientResult result) : base(message, result)
        {
        }
    }
}
