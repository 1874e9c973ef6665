/*
 * Registers the rules page's controllers, components, page and controller initializer with the
 * container.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Rules.Composition
{
    internal class ChefRulesPageModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefRulesPageController>();
            builder.RegisterController<ChefChestsSetupController>();
            builder.Register<IChefChestsSetupComponent, ChefChestsSetupComponent>();
            builder.RegisterController<ChefRulesNavigationController>();
            builder.Register<IChefRulesPageControllersInitializer, ChefRulesPageControllersInitializer>();
            builder.Register<IChefRulesNavigationComponent, ChefRulesNavigationComponent>();
            // ExternallyOwned keeps the container from disposing the page;
            // ChefRulesPageController.OnDispose disposes it instead.
            builder.Register<IChefRulesPage, ChefRulesPage>().ExternallyOwned();
        }
    }
}
