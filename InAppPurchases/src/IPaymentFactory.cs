/*
 * Builds payments for a product, either from caller-supplied extra data or from an already
 * existing purchase.
 */
namespace InAppPurchases
{
    public interface IPaymentFactory<TPurchase, TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        Payment<TPurchase, TExtra> Create(string productName, TExtra extra);
        Payment<TPurchase, TExtra> Create(string productName, TPurchase purchase);
    }
}
