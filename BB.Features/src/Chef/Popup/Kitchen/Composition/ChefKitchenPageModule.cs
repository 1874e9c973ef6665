/*
 * Registers the kitchen page's composition: the page controller and page, the controllers
 * initializer, and the background, navigation and regular header controllers. Each view or
 * component interface is bound to its concrete type, and controllers go through RegisterController
 * rather than the plain Register used for the other bindings.
 */
using BB.Features.Chef.Popup.Kitchen.Background;
using BB.Features.Chef.Popup.Kitchen.Headers.Regular;
using BB.Features.Chef.Popup.Kitchen.Infrastructure;
using BB.Features.Chef.Popup.Kitchen.Navigation;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Kitchen.Composition
{
	internal class ChefKitchenPageModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.RegisterController<ChefKitchenPageController>();
			builder.Register<IChefKitchenPage, ChefKitchenPage>();

			builder.Register<IChefKitchenPageControllersInitializer, ChefKitchenPageControllersInitializer>();

			builder.RegisterController<ChefKitchenPageBackgroundController>();
			builder.Register<IChefKitchenPageBackgroundView, ChefKitchenPageBackgroundView>();

			builder.RegisterController<ChefKitchenPageNavigationController>();
			builder.Register<IChefKitchenPageNavigationComponent, ChefKitchenPageNavigationComponent>();

		    builder.RegisterController<ChefRegularKitchenHeaderController>();
        }

	}
}
