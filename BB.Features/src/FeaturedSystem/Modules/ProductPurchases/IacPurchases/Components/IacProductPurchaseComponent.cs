/*
 * Component model for an in-game-currency purchase built from server data. Cost and currency are
 * stored here as raw strings, while IacProductPurchaseAction carries them as int and CurrencyType,
 * so they must be converted before a purchase.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components
{
    public class IacProductPurchaseComponent : ComponentModel
    {
        public readonly int ProductId;
        public readonly string Cost;
        public readonly string Currency;
        public readonly string PurchaseContext;

        public IacProductPurchaseComponent(int productId, string cost, string currency, string purchaseContext) : base(
            ComponentType.IacPurchaseProduct)
        {
            ProductId = productId;
            Cost = cost;
            Currency = currency;
            PurchaseContext = purchaseContext;
        }
    }
}
