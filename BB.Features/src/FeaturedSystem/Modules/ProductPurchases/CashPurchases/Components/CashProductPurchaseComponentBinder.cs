/*
 * Binder for PurchaseProduct components. It only passes that component type and the preloading
 * settings to ScopedComponentBinderBase, so all of its behaviour comes from the base class.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Preloading.Settings;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components
{
    public class CashProductPurchaseComponentBinder : ScopedComponentBinderBase<CashProductPurchaseComponent>
    {
        public CashProductPurchaseComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings)
            : base(ComponentType.PurchaseProduct, featuredSystemPreloadingSettings) { }
    }
}
