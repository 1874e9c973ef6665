/*
 * A binder for in-game-currency purchase components that adds nothing of its own. All behaviour
 * comes from ScopedComponentBinderBase, set up with the IacPurchaseProduct type and the preloading
 * settings.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Preloading.Settings;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components
{
    public class IacProductPurchaseComponentBinder : ScopedComponentBinderBase<IacProductPurchaseComponent>
    {
        public IacProductPurchaseComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.IacPurchaseProduct, featuredSystemPreloadingSettings)
        {
        }
    }
}
