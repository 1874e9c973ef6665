/*
 * Immutable outcome of a purchase attempt, holding the product, status, granted rewards, error
 * reason and issues. The display strings come straight from the product.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Payments.Models
{
    public abstract class PaymentTicket
    {
        public readonly PaymentProduct Product;
        public readonly PaymentType PaymentType;
        public readonly PaymentStatus Status;
        public readonly RewardModel[] Rewards;
        public readonly PaymentErrorReason ErrorReason;
        public readonly PaymentIssue[] Issues;

        /// <summary>
        /// Stores the arrays as passed; the currency ticket factories pass empty arrays rather than
        /// null.
        /// </summary>
        protected PaymentTicket(PaymentProduct product, PaymentType paymentType, PaymentStatus status,
            RewardModel[] rewards, PaymentErrorReason errorReason, PaymentIssue[] issues)
        {
            Product = product;
            PaymentType = paymentType;
            Status = status;
            Rewards = rewards;
            ErrorReason = errorReason;
            Issues = issues;
        }

        public string DisplayCost => Product.DisplayCost;
        public string DisplayCurrency => Product.DisplayCurrency;
    }
}
