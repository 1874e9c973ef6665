/*
 * Turns a PaymentStatus into the string used for stored payment_status values. Most statuses map
 * to their own member name, two pending purchase statuses map to fixed strings, and any other
 * value gets a marked fallback text.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments
{
    static class PaymentStatusExtensions
    {
        // we cast enumeration to string, because of using application DB. 
        //It's needed for backward compat with already written payment_status fields and for changed enum cases
        public static string ToReliableString(this PaymentStatus status)
        {
            // Each case is listed by hand, so a new enum member falls to the default branch until
            // a case is added here.
            switch (status)
            {
                case PaymentStatus.Failed:
                    return nameof(PaymentStatus.Failed);
                case PaymentStatus.Canceled:
                    return nameof(PaymentStatus.Canceled);
                case PaymentStatus.Completed:
                    return nameof(PaymentStatus.Completed);
                case PaymentStatus.Error:
                    return nameof(PaymentStatus.Error);
                case PaymentStatus.NeedRecovery:
                    return nameof(PaymentStatus.NeedRecovery);
                case PaymentStatus.Unrecoverable:
                    return nameof(PaymentStatus.Unrecoverable);
                
                case PaymentStatus.RestrictedByClient:
                    return nameof(PaymentStatus.RestrictedByClient);
                case PaymentStatus.RestrictedByServer:
                    return nameof(PaymentStatus.RestrictedByServer);
                case PaymentStatus.RestrictedBySku:
                    return nameof(PaymentStatus.RestrictedBySku);
                case PaymentStatus.InitiateTransactionFailed:
                    return nameof(PaymentStatus.InitiateTransactionFailed);
                case PaymentStatus.Interrupted:
                    return nameof(PaymentStatus.Interrupted);
                case PaymentStatus.SubscriptionTransactionBelongsToAnotherUser:
                    return nameof(PaymentStatus.SubscriptionTransactionBelongsToAnotherUser);
                
                // These two strings differ from the member names and must stay as they are to
                // match values already written.
                case PaymentStatus.FacebookPurchaseIsPendingAndWillBeRefunded:
                    return "PendingPurchaseAutoRecoverable";
                case PaymentStatus.FacebookPurchaseIsPending:
                    return "PendingPurchase";
                // Interpolating an enum gives its name when defined and its number otherwise, so
                // an unlisted member Foo gives "Unrecognized status Foo" and an undefined 42 gives
                // "Unrecognized status 42".
                default:
                    return $"Unrecognized status {status}";
            }
        }
    }
}
