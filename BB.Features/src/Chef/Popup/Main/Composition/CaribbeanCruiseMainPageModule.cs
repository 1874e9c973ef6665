/*
 * Registers dependencies in the container builder passed to Load, mapping the banners-panel tabs
 * controller and the main-page controllers initializer to their implementations.
 */
using BB.Features.Composition.Infra;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure;
using Ioc;

namespace BB.Features.Chef.Popup.Main.Composition
{
    internal class CaribbeanCruiseMainPageModule: ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Anything resolving ChefBannersPanelTabsController gets the CaribbeanCruise
            // controller instead.
            builder.RegisterController<CaribbeanCruiseBannersPanelTabsController>().As<ChefBannersPanelTabsController>();

            builder.Register<IChefMainPageControllersInitializer, ChefMainPageControllersInitializer>();
        }
    }
}
