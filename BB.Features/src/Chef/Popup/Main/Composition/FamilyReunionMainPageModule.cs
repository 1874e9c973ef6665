/*
 * Wires the Family Reunion variant of the chef main page into the container. Its page, banner-tabs
 * and background controllers are registered under the shared chef controller types, so code that
 * resolves those base types gets these variants, and the special-dish logo controller and
 * component are added as well.
 */
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using Ioc;
using static BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.Features.Chef.Popup.Main.Composition
{
    public class FamilyReunionMainPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The concrete controller is exposed as ChefMainPageController, so it is what a
            // request for that base type receives.
            builder.RegisterController<FamilyReunionMainPageController>()
                .As<ChefMainPageController>();

            builder.RegisterController<FamilyReunionBannersPanelTabsController>()
                .As<ChefBannersPanelTabsController>();

            builder.RegisterController<FamilyReunionMainPageBackgroundController>()
                .As<ChefMainPageBackgroundController>();

            builder.RegisterController<ChefSpecialDishLogoController>();

            // ExternallyOwned leaves disposing the tabs component to whoever holds it, unlike the
            // logo component registered below.
            builder.Register<IFamilyReunionBannersPanelTabsComponent, FamilyReunionBannersPanelTabsComponent>()
                .ExternallyOwned();

            builder.Register<IChefSpecialDishLogoComponent, ChefSpecialDishLogoComponent>();
        }
    }
}
