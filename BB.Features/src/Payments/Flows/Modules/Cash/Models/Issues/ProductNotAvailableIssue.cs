/*
 * Issue for a product whose availability could not be confirmed, with no exception; it reports
 * error code 672, the same code as BuyFailedIssue, so the code alone does not separate the two.
 */
using System;
using InAppPurchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class ProductNotAvailableIssue : CashIssueBase
    {
        private readonly ProductAvailabilityResult _productAvailability;
        private readonly PaymentExtra _paymentExtra;

        public ProductNotAvailableIssue(ProductAvailabilityResult productAvailability, PaymentExtra paymentExtra)
        {
            _productAvailability = productAvailability;
            _paymentExtra = paymentExtra;
        }

        public override int ErrorCode => 672;
        public override string RootCause => "Failed to confirm product availability";
        public override Exception Exception => null;
    }
}
