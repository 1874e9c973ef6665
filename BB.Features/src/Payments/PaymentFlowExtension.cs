/*
 * Turns a PaymentFlowStatus into text with a single switch in an extension method. Each of the
 * thirteen listed members maps to its own identifier through nameof, so the text follows a rename
 * of that member. Any value without a case falls through to a fixed fallback string.
 */
namespace BB.Features.Payments
{
    internal static class PaymentFlowExtension
    {
        /// <summary>
        /// Returns the bare member name with no enum type prefix. For example,
        /// PaymentFlowStatus.NeedRecovery gives "NeedRecovery". The class is internal, so only its
        /// own assembly can call this.
        /// </summary>
        public static string ToStringPaymentFlowStatus(this PaymentFlowStatus status)
        {
            switch (status)
            {
                case PaymentFlowStatus.Failed:
                    return nameof(PaymentFlowStatus.Failed);
                case PaymentFlowStatus.Canceled:
                    return nameof(PaymentFlowStatus.Canceled);
                case PaymentFlowStatus.Completed:
                    return nameof(PaymentFlowStatus.Completed);
                case PaymentFlowStatus.Error:
                    return nameof(PaymentFlowStatus.Error);
                case PaymentFlowStatus.NeedRecovery:
                    return nameof(PaymentFlowStatus.NeedRecovery);
                case PaymentFlowStatus.Unrecoverable:
                    return nameof(PaymentFlowStatus.Unrecoverable);
                case PaymentFlowStatus.RestrictedByClient:
                    return nameof(PaymentFlowStatus.RestrictedByClient);
                case PaymentFlowStatus.RestrictedByServer:
                    return nameof(PaymentFlowStatus.RestrictedByServer);
                case PaymentFlowStatus.RestrictedBySku:
                    return nameof(PaymentFlowStatus.RestrictedBySku);
                case PaymentFlowStatus.NotEnoughPowerups:
                    return nameof(PaymentFlowStatus.NotEnoughPowerups);
                case PaymentFlowStatus.NotEnoughCoins:
                    return nameof(PaymentFlowStatus.NotEnoughCoins);
                case PaymentFlowStatus.NotEnoughCredits:
                    return nameof(PaymentFlowStatus.NotEnoughCredits);
                case PaymentFlowStatus.InitiateTransactionFailed:
                    return nameof(PaymentFlowStatus.InitiateTransactionFailed);
            }

            // Reached for any value that matches no case. That includes an enum member with no
            // case listed here, and a number cast to PaymentFlowStatus that equals none of the
            // listed members.
            return "Unrecognized status";
        }
    }
}
