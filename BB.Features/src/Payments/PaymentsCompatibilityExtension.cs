/*
 * Maps a cash payment ticket onto a PaymentFlowResult of type Cash, copying the ticket's status
 * and rewards.
 */
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;

namespace BB.Features.Payments
{
    internal static class PaymentsCompatibilityExtension
    {
        public static PaymentFlowResult ToFlowResult(this PaymentTicket paymentTicket)
        {
            // Throws InvalidCastException when the ticket's product is not a CashPaymentProduct;
            // the product model gets two empty strings and a null last argument.
            var product = (CashPaymentProduct) paymentTicket.Product;
            return new PaymentFlowResult(
                new ProductModel(product.ProductId, product.Sku, product.Cost, product.Currency, string.Empty, string.Empty, product.PurchaseContext, null),
                PaymentType.Cash,
                paymentTicket.Status,
                paymentTicket.Rewards
            );
        }
    }
}
