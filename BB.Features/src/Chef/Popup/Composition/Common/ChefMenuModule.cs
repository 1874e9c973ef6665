/*
 * Registers the chef main menu's parts with the container: set and category navigation, the dish
 * table data model factory, dish and ingredient views, promo reward and promo animation
 * presenters, video buttons, the promo banner and timer, and the character component. Presenters
 * are registered next to the components of the same feature. Several views and presenters are
 * marked ExternallyOwned, while the promo reward and animation presenters are not.
 */
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;
using Ioc;
using JetBrains.Annotations;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class ChefMenuModule : ICompositionModule
	{
		public void Load([NotNull] ContainerBuilder builder)
		{
			builder.Register<IChefMenuNavigationPresenter, ChefMenuNavigationPresenter>().ExternallyOwned();
			builder.Register<IChefMenuSetNavigationComponent, ChefMenuSetNavigationComponent>();
			builder.Register<IChefMenuSetLockedTooltip, ChefMenuSetLockedTooltip>().ExternallyOwned();
			builder.Register<IChefMenuCategoryNavigationComponent, ChefMenuCategoryNavigationComponent>();
			builder.Register<IChefMenuCategoryComponent, ChefMenuCategoryComponent>();
			builder.Register<IChefMainMenuTableDataModelFactory, ChefMainMenuTableDataModelFactory>();
			// One generic dish view class is registered three times, closed over the plain,
			// featured and secret dish view models, so each closed type can be resolved on its
			// own.
			builder.Register<ChefMainMenuDishView<ChefMainMenuDishViewModel>>().ExternallyOwned();
			builder.Register<ChefMainMenuDishView<ChefMainMenuDishFeaturedViewModel>>().ExternallyOwned();
			builder.Register<ChefMainMenuDishView<ChefMainMenuDishSecretViewModel>>().ExternallyOwned();
			builder.Register<IChefMainMenuDishViewPresenter, ChefMainMenuDishViewPresenter>().ExternallyOwned();
			builder.Register<IChefMainMenuDishExtraRewardComponent, ChefMainMenuDishExtraRewardComponent>();
			builder.Register<IDishIngredientComponentFactory, DishIngredientComponentFactory>();
			builder.Register<IChefMainMenuDishIngredientView, ChefMainMenuDishIngredientView>().ExternallyOwned();
			builder.Register< IChefMenuDishMissingIngredientView, ChefMenuDishMissingIngredientView >().ExternallyOwned();
			// IChefDishPromoRewardPresenter is registered twice, once with the credits presenter
			// and once with the tier points presenter, each followed by a matching component
			// registration. Which one a single resolve returns depends on how the container
			// handles repeated registrations.
			builder.Register<IChefDishPromoRewardPresenter, ChefDishPromoCreditsPresenter>();
			builder.Register<IChefDishPromoCreditsComponent, ChefDishPromoCreditsComponent>();
			builder.Register<IChefDishPromoRewardPresenter, ChefDishPromoTierPointsPresenter>();
			builder.Register<IChefDishPromoTierPointsComponent, ChefDishPromoTierPointsComponent>();
			// The animation presenters repeat that pattern, with credits and then tier points
			// registered under IChefDishPromoRewardAnimationPresenter.
			builder.Register<IChefDishPromoRewardAnimationPresenter, ChefDishPromoCreditsAnimationPresenter>();
			builder.Register<IChefDishPromoCreditsAnimationComponent, ChefDishPromoCreditsAnimationComponent>();
			builder.Register<IChefDishPromoRewardAnimationPresenter,ChefDishPromoTierPointsAnimationPresenter>();
			builder.Register<IChefDishPromoTierPointsAnimationComponent, ChefDishPromoTierPointsAnimationComponent>();
			// The video buttons controller goes through RegisterController rather than an
			// interface-to-class binding like the lines around it.
			builder.RegisterController<ChefMenuVideoButtonsController>();
			builder.Register<IChefMenuVideoButtonComponent, ChefMenuVideoButtonComponent>();
			builder.Register<IChefMenuPromoPresenter, ChefMenuPromoPresenter>().ExternallyOwned();
			builder.Register<IChefMenuPromoBannerComponent, ChefMenuPromoBannerComponent>();
			builder.Register<IChefMenuPromoTimerComponent, ChefMenuPromoTimerComponent>();
			builder.Register<IChefMenuCharacterComponent, ChefMenuCharacterComponent>();
	        // The dish promo presenter and its banner component are both ExternallyOwned, and the
	        // banner is bound under the broader IChefMainMenuDishPromoComponent interface.
	        builder.Register<IChefMainMenuDishPromoPresenter, ChefMainMenuDishPromoPresenter>().ExternallyOwned();
	        builder.Register<IChefMainMenuDishPromoComponent, ChefMainMenuDishPromoBannerComponent>().ExternallyOwned();
        }
	}
}
