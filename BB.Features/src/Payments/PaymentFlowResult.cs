/*
 * Carries the outcome of a payment flow: product, type, status and optional rewards, plus a
 * first-payment flag and any exception raised while initiating the transaction.
 */
using BB.Features.Models.Rewards;
using BB.Features.Payments;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments
{
    public class PaymentFlowResult
    {
        public readonly ProductModel Product;
        public readonly PaymentType Type;
        public readonly PaymentStatus Status;
        public readonly RewardModel[] Rewards;

        public PaymentFlowResult(ProductModel product, PaymentType type, PaymentStatus status,
            RewardModel[] rewards = null)
        {
            Product = product;
            Status = status;
            Type = type;
            // Rewards stays null when none are passed, so readers must check it.
            Rewards = rewards;
        }

        public bool FirstPayment { get; set; }

        public bool IsCompleted => Status == PaymentStatus.Completed;

        //Exceptions which were occured while trying to InitiateTransaction
        public AppException InitiateTransactionException { get; private set; }

        /// <summary>
        /// Returns the same instance so it can chain onto construction, as in new
        /// PaymentFlowResult(...).WithInitiateTransactionException(ex).
        /// </summary>
        public PaymentFlowResult WithInitiateTransactionException(AppException appException)
        {
            InitiateTransactionException = appException;
            return this;
        }
    }
}
