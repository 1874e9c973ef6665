/*
 * Wires the Wonderland variant of the chef main page. The shared page and background controllers
 * are registered as themselves, and only the banner-tabs controller is swapped for the Wonderland
 * one; its tabs component is externally owned, as in the Family Reunion module.
 */
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Composition.Infra;
using Ioc;
using static BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.Features.Chef.Popup.Main.Composition
{
    internal class WonderlandMainPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefMainPageController>();
            builder.RegisterController<Background.ChefMainPageBackgroundController>();
            builder.RegisterController<WonderlandBannersPanelTabsController>()
                .As<ChefBannersPanelTabsController>();

            builder.Register<IWonderlandBannersPanelTabsComponent, WonderlandBannersPanelTabsComponent>()
                .ExternallyOwned();
        }
    }
}
