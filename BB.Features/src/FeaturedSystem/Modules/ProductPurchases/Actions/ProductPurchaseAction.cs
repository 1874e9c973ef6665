/*
 * Base action model for buying a product, always typed ProductPurchase. Its protected constructor
 * means only payment-specific subclasses create it.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Payments.Models;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions
{
    public class ProductPurchaseAction : ActionModel
    {
        public readonly int ProductId;
        /// <summary>
        /// Compared against each handler's SupportedPayment to decide which handler actually runs
        /// the purchase.
        /// </summary>
        public readonly PaymentType PaymentType;
        public readonly string PurchaseContext;

        protected ProductPurchaseAction(int productId, PaymentType paymentType, string purchaseContext)
            : base(ActionType.ProductPurchase)
        {
            ProductId = productId;
            PaymentType = paymentType;
            PurchaseContext = purchaseContext;
        }
    }
}
