/*
 * Registers the sweet-shop variants for the chef main page: the banner tabs controller, the main
 * page controllers initializer, and the special dish banner view, which is marked externally
 * owned.
 */
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Main.Composition
{
    internal class SweetShopMainPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefBannersPanelTabsController>();

            builder.Register<IChefMainPageControllersInitializer, SweetShopMainPageControllersInitializer>();

            builder.Register<IChefSpecialDishBannerView, SweetShopSpecialDishBannerView>().ExternallyOwned();
        }
    }
}
