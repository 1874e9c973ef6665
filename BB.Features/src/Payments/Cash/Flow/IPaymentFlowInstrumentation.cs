/*
 * Lets payment flow code record each status a payment passes through via Instrument, and exposes
 * the TransactionStatus strings as constants on the interface so callers can pass them by this
 * type's name.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Flow
{
    public interface IPaymentFlowInstrumentation
    {
        /// <summary>
        /// Being const, each value is copied into callers at compile time, so a change in
        /// TransactionStatus reaches them only after they are rebuilt.
        /// </summary>
        const string StatusInitiated = TransactionStatus.Initiated;
        const string StatusCanceled = TransactionStatus.Canceled;
        const string StatusUnavailable = TransactionStatus.Unavailable;
        const string StatusTimeout = TransactionStatus.Timeout;
        const string StatusFailed = TransactionStatus.Failed;
        const string StatusSucceeded = TransactionStatus.Succeded;
        const string StatusRedemptionAttempt = TransactionStatus.RedemptionAttempt;
        const string StatusRedemptionFailed = TransactionStatus.RedemptionFailed;
        const string StatusRedemptionComplete = TransactionStatus.RedemptionComplete;
        const string StatusPurchaseConfirmation = TransactionStatus.PurchaseConfirmation;

        /// <summary>
        /// Records a status for a payment; status values are listed in TransactionStatus.
        /// </summary>
        void Instrument(string status, PaymentExtra extra, IPayment<PaymentExtra> payment = null);
    }
}
