/*
 * Shared fields for any product offered for purchase, plus abstract display cost and currency
 * strings.
 */
namespace BB.Features.Payments.Models
{
    public abstract class PaymentProduct
    {
        public readonly int ProductId;
        public readonly PaymentType PaymentType;
        public readonly string PurchaseContext;
        public readonly PaymentProductContext ProductContext;

        public abstract string DisplayCost { get; }
        public abstract string DisplayCurrency { get; }

        protected PaymentProduct(int productId, PaymentType paymentType, string purchaseContext,
            PaymentProductContext productContext)
        {
            ProductId = productId;
            PaymentType = paymentType;
            PurchaseContext = purchaseContext;
            // A null context becomes an empty one, so ProductContext is never null.
            ProductContext = productContext ?? new PaymentProductContext();
        }
    }
}
