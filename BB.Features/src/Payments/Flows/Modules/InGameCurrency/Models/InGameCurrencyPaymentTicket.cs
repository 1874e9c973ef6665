/*
 * Builds in-game-currency tickets through two factories that fix the status. A ticket is either
 * completed with rewards and no error, or failed with an error reason and no rewards.
 */
using System;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models.Issues;
using BB.Features.Payments.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models
{
    internal class InGameCurrencyPaymentTicket : PaymentTicket
    {
        private InGameCurrencyPaymentTicket(InGameCurrencyPaymentProduct product, PaymentStatus status, RewardModel[]  rewards, PaymentErrorReason errorReason, PaymentIssue[] issues) : 
            base(product, PaymentType.InGameCurrency, status, rewards, errorReason, issues) 
        {

        }

        public static InGameCurrencyPaymentTicket CreateCompleted(InGameCurrencyPaymentProduct product, RewardModel[]  rewards)
        {
            // A null error reason and an empty issue list mark success.
            return new InGameCurrencyPaymentTicket(product, PaymentStatus.Completed, rewards, null, Array.Empty<PaymentIssue>());
        }

        /// <summary>
        /// With no issues passed, params supplies an empty array.
        /// </summary>
        public static InGameCurrencyPaymentTicket CreateFailed(InGameCurrencyPaymentProduct product, PaymentErrorReason errorReason, params PaymentIssue[] issues)
        {
            return new InGameCurrencyPaymentTicket(product, PaymentStatus.Failed, Array.Empty<RewardModel>(), errorReason, issues);
        }
    }
}
