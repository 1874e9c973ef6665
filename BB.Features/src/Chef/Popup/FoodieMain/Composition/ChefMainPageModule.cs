/*
 * Registers the parts of the chef main page in the container. These are the navigation, page,
 * background, menu and category rewards area controllers, the view factory that builds their
 * views, the menu table data model factory, and the two initializers that attach child controllers
 * to the page and to the menu.
 */
using BB.Features.Chef.Popup.FoodieMain.Background;
using BB.Features.Chef.Popup.FoodieMain.Infrastructure;
using BB.Features.Chef.Popup.FoodieMain.Menu;
using BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea;
using BB.Features.Chef.Popup.FoodieMain.Menu.Infrastucture;
using BB.Features.Chef.Popup.FoodieMain.Menu.Item;
using BB.Features.Chef.Popup.FoodieMain.Navigation;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.FoodieMain.Composition
{
	internal class ChefMainPageModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.RegisterController<ChefMainPageNavigationController>();
			
			builder.RegisterController<ChefMainPageController>();

			// The page and the views registered below are ExternallyOwned; the menu view and the
			// rewards area view are disposed by their own controllers in OnDispose.
			builder.Register<IChefMainPage, ChefMainPage>()
				.ExternallyOwned();
			
			builder.RegisterController<ChefMainPageBackgroundController>();
			
			builder.Register<IMainPageViewFactory, MainPageViewFactory>();
			
			builder.Register<IChefPageControllersInitializer<IChefMainPage>, ChefMainPageControllersInitializer>();

			builder.Register<IChefMenuControllersInitializer, ChefMenuControllersInitializer>();
			builder.RegisterController<ChefMenuController>();
			builder.Register<IChefMenuTableDataModelFactory, ChefMenuTableDataModelFactory>();
			
			builder.Register<IChefMenuView, ChefMenuView>()
				.ExternallyOwned();
			builder.Register<IChefMenuDishView, ChefMenuDishView>()
				.ExternallyOwned();
			// The dish image component is fully qualified from Common.Components, a namespace this
			// file does not import.
			builder.Register<Common.Components.IChefDishImageComponent, Common.Components.ChefDishImageComponent>()
				.ExternallyOwned();
			
			builder.RegisterController<ChefMenuCategoryRewardsAreaController>();
			builder.Register<IChefMenuCategoryRewardsAreaView, ChefMenuCategoryRewardsAreaView>()
				.ExternallyOwned();
		}
	}
}
