/*
 * Cash payment outcome ticket, built only through static factories that set the status and fix the
 * payment type to Cash. Create carries the popup view config and any initiate-transaction
 * exception, with an empty issue list; CreateCompleted, CreateCanceled and CreateFailed carry
 * issues, and only the failed form carries an error reason.
 */
using System;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Cash.Models;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class CashPaymentTicket : PaymentTicket
    {
        /// <summary>
        /// Taken from the caller only in Create and CreateCompleted; canceled and failed tickets
        /// always have false.
        /// </summary>
        public readonly bool FirstPayment;

        private CashPaymentTicket(CashPaymentProduct product, PaymentStatus status, bool firstPayment, RewardModel[] rewards, PaymentErrorReason errorReason, PaymentIssue[] issues) : base(product, PaymentType.Cash, status, rewards, errorReason, issues)
        {
            FirstPayment = firstPayment;
        }

        /// <summary>
        /// Set only by Create, through the object initializer after construction; it is null on
        /// tickets from the other factories.
        /// </summary>
        public AppException InitiateTransactionException { get; private set; }

        public PaymentDynamicPopupViewConfig ViewConfig { get; private set; }

        public static CashPaymentTicket Create(
            PaymentDynamicPopupViewConfig viewConfig,
            AppException initiateTransactionException,
            CashPaymentProduct product,
            PaymentStatus status,
            bool firstPayment,
            RewardModel[] rewards)
        {
            // A null rewards array is replaced with an empty one here.
            return new CashPaymentTicket(product, status, firstPayment, rewards ?? Array.Empty<RewardModel>(), null, Array.Empty<PaymentIssue>())
            {
                ViewConfig = viewConfig,
                InitiateTransactionException = initiateTransactionException
            };
        }

        public static CashPaymentTicket CreateCompleted(
            CashPaymentProduct product, 
            bool firstPayment,
            RewardModel[] rewards,
            params PaymentIssue[] issues)
        {
            // Rewards are passed on as given and are not replaced when null, unlike in Create.
            return new CashPaymentTicket(product, PaymentStatus.Completed, firstPayment, rewards, null, issues);
        }

        public static CashPaymentTicket CreateCanceled(CashPaymentProduct product, params PaymentIssue[] issues)
        {
            return new CashPaymentTicket(product, PaymentStatus.Canceled, false, Array.Empty<RewardModel>(), null, issues);
        }

        public static CashPaymentTicket CreateFailed(CashPaymentProduct product, PaymentErrorReason errorReason, params PaymentIssue[] issues)
        {
            // The only factory that sets an error reason; canceled and failed tickets get empty
            // rewards.
            return new CashPaymentTicket(product, PaymentStatus.Failed, false, Array.Empty<RewardModel>(), errorReason, issues);
        }
    }
}
