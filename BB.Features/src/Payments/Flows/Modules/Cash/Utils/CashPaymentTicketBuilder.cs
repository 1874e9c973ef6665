/*
 * Collects the outcome of one cash purchase step by step and turns it into a CashPaymentTicket.
 * Steps add issues, an error reason, rewards or a cancel flag in any order, and Build decides the
 * final kind of ticket from them. PopulateIssues lets a later step fill in issues that were added
 * earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues;
using BB.Features.Payments.Models;
using BB.Utils;
using Core;

namespace BB.Features.Payments.Flows.Modules.Cash.Utils
{
    internal class CashPaymentTicketBuilder
    {
        private readonly List<PaymentIssue> _issues = new List<PaymentIssue>();

        private bool _isCanceled;
        private bool _firstPurchase;
        private RewardModel[] _rewards;
        private PaymentErrorReason _errorReason;
        
        public readonly CashPaymentProduct Product;

        public CashPaymentTicketBuilder(CashPaymentProduct product)
        {
            Product = product;
        }
        
        /// <summary>
        /// Rebuilds the product from a payment extra, for recovered payments where the original
        /// product object is not at hand.
        /// </summary>
        public static CashPaymentTicketBuilder CreateFrom(PaymentExtra extra)
        {
            var product = new CashPaymentProduct(extra.ProductId, extra.ProductSku, extra.Cost, extra.CurrencyType,
                extra.ProductUrl, extra.PurchaseType, extra.PurchaseContext, PaymentProductContext.CreateFrom(extra.GetExtraFields()));
            return new CashPaymentTicketBuilder(product);
        }

        public CashPaymentTicketBuilder WithIssue(PaymentIssue issue)
        {
            _issues.Add(issue);
            return this;
        }

        /// <summary>
        /// Runs the action on each stored issue of type T, in the order the issues were added.
        /// </summary>
        public CashPaymentTicketBuilder PopulateIssues<T>(Action<T> populateAction) where T : PaymentIssue
        {
            _issues.OfType<T>().ForEach(populateAction);
            return this;
        }

        public CashPaymentTicketBuilder WithRewards(bool firstPurchase, RewardModel[] rewards)
        {
            _firstPurchase = firstPurchase;
            _rewards = rewards;
            return this;
        }

        public CashPaymentTicketBuilder WithErrorReason(PaymentErrorReason errorReason)
        {
            _errorReason = errorReason;
            return this;
        }
        
        public CashPaymentTicketBuilder Cancel()
        {
            _isCanceled = true;
            return this;
        }

        public CashPaymentTicket Build()
        {
            var issues = _issues.ToArray(_issues.Count);
            // Rewards decide first: once WithRewards was called with a non-null array, the ticket
            // is completed even if Cancel or an error reason was set. Without rewards, Cancel
            // gives a canceled ticket; otherwise the ticket fails, with GeneralErrorReason when no
            // reason was given.
            if (_rewards == null)
            {
                if (!_isCanceled)
                {
                    return CashPaymentTicket.CreateFailed(Product, _errorReason ?? new GeneralErrorReason(), issues);
                }
                return CashPaymentTicket.CreateCanceled(Product, issues);
            }

            return CashPaymentTicket.CreateCompleted(Product, _firstPurchase, _rewards, issues);
        }
    }
}
