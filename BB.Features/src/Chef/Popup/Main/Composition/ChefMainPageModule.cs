/*
 * Sets up the chef main and kitchen page in the dependency container. Load maps interfaces to
 * implementations, or registers concrete classes and controllers, so the container can build the
 * page together with its dish, header, menu, banner, tips, navigation and special-dish stamp-card
 * parts. It also registers the cook request commands, response handlers and resource downloaders
 * those parts use. Load resolves nothing itself; the one factory lambda runs later, when the
 * special-dish banner presenter is built. Lifetimes differ line by line: many views, components
 * and popups are marked ExternallyOwned, one provider is SingleInstance, and the rest keep the
 * container default.
 */
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Kitchen.Headers.Regular;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.BannersPanel.Garden;
using BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard;
using BB.Features.Chef.Popup.Main.BannersPanel.Mission;
using BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.Dish.Description;
using BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher;
using BB.Features.Chef.Popup.Main.Headers;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.Chef.Popup.Main.Headers.CookOffChallenge;
using BB.Features.Chef.Popup.Main.Headers.Regular;
using BB.Features.Chef.Popup.Main.Headers.Regular.Main;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Kitchen;
using BB.Features.Chef.Popup.Main.Menu.Kitchen.Item;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.SpecialDish;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Chef.Popup.Main.Tips;
using BB.Features.Chef.Popup.Main.TiersButton;
using BB.Features.Chef.Popup.SpecialDishStampCard;
using BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup;
using BB.Features.Chef.Popup.SpecialDishStampCard.Animator;
using BB.Features.Chef.Popup.SpecialDishStampCard.Header;
using BB.Features.Chef.Popup.SpecialDishStampCard.Milestones;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Components;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Main.Composition
{
	/// <summary>
	/// Implements the composition-module contract, so it is loaded through that interface together
	/// with other feature modules that fill the same ContainerBuilder.
	/// </summary>
	internal class ChefMainPageModule : BB.Features.Composition.Infra.ICompositionModule
	{
		/// <summary>
		/// Each call adds one registration and returns a builder for options such as
		/// ExternallyOwned or WithParameter. A service type that is registered again does not
		/// replace the earlier line; it becomes a second registration for the same type.
		/// </summary>
		public void Load(ContainerBuilder builder) {
			builder.Register<IChefMainAndKitchenPage, ChefMainAndKitchenPage>().ExternallyOwned();

			// Controllers go through RegisterController, a separate builder method that takes only
			// the controller class. Views and components go through Register with an interface and
			// an implementation.
			builder.RegisterController<ChefDishController>();
			builder.Register<IChefDishComponent, ChefDishComponent>().ExternallyOwned();
			builder.Register<IChefMultipleCookingAnimator, ChefMultipleCookingAnimator>();
			builder.Register<IChefDishView, ChefDishView>().ExternallyOwned();

			builder.RegisterController<ChefIngredientsBarController>();

			// The header views below are registered one by one as ExternallyOwned, apart from this
			// factory, which keeps the default lifetime.
			builder.Register<IChefHeaderViewFactory, ChefHeaderViewFactory>();

			builder.Register<IChefRegularHeaderView, ChefRegularHeaderView>().ExternallyOwned();

			builder.Register<IChefRecompletionTooltip, ChefRecompletionTooltip>().ExternallyOwned();
			builder.Register<IChefCookOffChallengeHeaderView, ChefCookOffChallengeHeaderView>().ExternallyOwned();

			builder.Register<IChefTiersButtonComponent, ChefTiersButtonComponent>();
			builder.Register<IChefTiersButtonPresenter, ChefTiersButtonPresenter>();
			builder.Register<IChefHourlyChestPanelComponent, ChefHourlyChestPanelComponent>();
			
			builder.RegisterController<ChefGardenFeatureAreaController>();
			builder.Register<IChefGardenFeatureAreaView, ChefGardenFeatureAreaView>().ExternallyOwned();
			builder.Register<IChefBannersPanelFirstSeedReadyForWateringTooltipComponent, ChefBannersPanelFirstSeedReadyForWateringTooltipComponent>().ExternallyOwned();
			
			builder.RegisterController<ChefMissionBannerController>();
			builder.Register<IChefMissionBannerView, ChefMissionBannerView>().ExternallyOwned();
			// The navigation-button presenter interface is bound to the garden implementation, so
			// any consumer that asks for the interface gets the garden button presenter.
			builder.Register<IChefMainPageNavigationButtonPresenter, ChefNavigationGardenButtonPresenter>();
			
			builder.Register<IShowMissionRulesPopupCommand, ShowMissionRulesPopupCommand>();
			builder.Register<IChefMissionRulesPopup, ChefMissionRulesPopup>().ExternallyOwned();

			builder.Register<IChefMenuDishPromoPresenter, ChefKitchenMenuDishPromoPresenter>().ExternallyOwned();
			builder.Register<IChefMenuDishPromoBannerComponent, ChefMenuDishPromoBannerComponent>().ExternallyOwned();
			
			builder.Register<IChefMainPageBackgroundView, ChefMainPageBackgroundView>();

			// The headers controller is closed over the regular and cook-off header controller
			// types. Those two controllers are registered on their own below. If either type
			// argument changes, the matching RegisterController line has to change with it.
			builder.RegisterController<ChefHeadersController<ChefRegularHeaderController, ChefCookOffChallengeHeaderController> > ();
			builder.RegisterController<ChefRegularHeaderController>();
			builder.RegisterController<ChefRegularMainHeaderController>();
			builder.RegisterController<ChefCookOffChallengeHeaderController>();

			builder.Register<IChefRegularHeaderKitchenComponent, ChefRegularHeaderKitchenComponent>();

			builder.Register<IChefHeaderSoundsPresenter, ChefHeaderSoundsPresenter>();
			builder.Register<IChefHeaderSoundsComponent, ChefHeaderSoundsComponent>();

			// These communication types live in a namespace that the usings above do not import,
			// so they are written fully qualified with global::.
			builder.Register<global::BB.Features.Chef.Infrastructure.Communication.IRequestChefCookExecutionStrategyFactory, global::BB.Features.Chef.Infrastructure.Communication.RequestChefCookExecutionStrategyFactory>();

			builder.Register<IChefHeaderRewardPresenter, ChefHeaderRewardPresenter>();

			builder.Register<global::BB.Features.Chef.Infrastructure.Communication.IRequestChefCookCommand, global::BB.Features.Chef.Infrastructure.Communication.RequestChefCookCommand>();
			builder.Register<global::BB.Features.Chef.Infrastructure.Communication.IRequestChefMultipleCookCommand, global::BB.Features.Chef.Infrastructure.Communication.RequestChefMultipleCookCommand>();
			// One generic response handler is closed over two DTO types here and on the next line.
			// Each closed form needs its own line, so a new cook response DTO needs another
			// registration of this kind.
			builder.Register<global::BB.Features.Chef.Infrastructure.Communication.IChefBaseResponseHandler<global::BB.Features.Chef.Infrastructure.Communication.Dto.ChefCookResponseDto>, global::BB.Features.Chef.Infrastructure.Communication.ChefCookResponseHandler<global::BB.Features.Chef.Infrastructure.Communication.Dto.ChefCookResponseDto>>();
			builder.Register<global::BB.Features.Chef.Infrastructure.Communication.IChefBaseResponseHandler<global::BB.Features.Chef.Infrastructure.Communication.Dto.ChefMultipleCookResponseDto>, global::BB.Features.Chef.Infrastructure.Communication.ChefCookResponseHandler<global::BB.Features.Chef.Infrastructure.Communication.Dto.ChefMultipleCookResponseDto>>();

			// The resources downloader and its error handler each have one registration. The paths
			// provider interface has two, on the next two lines.
			builder.Register<CookingFlow.Infrastructure.IChefCookingResourcesDownloader, CookingFlow.Infrastructure.ChefCookingResourcesDownloader>();
			// IChefCookingResourcesPathsProvider is registered twice, once for category completion
			// and once for menu completion. Which one a single resolve returns, or whether both
			// arrive as a collection, follows the container's rules. Removing or reordering either
			// line can change what consumers receive.
			builder.Register<CookingFlow.Infrastructure.IChefCookingResourcesPathsProvider, CookingFlow.Infrastructure.ChefCategoryCompletionResourcesPathsProvider>();
			builder.Register<CookingFlow.Infrastructure.IChefCookingResourcesPathsProvider, CookingFlow.Infrastructure.ChefMenuCompletionResourcesPathsProvider>();
			builder.Register<CookingFlow.Infrastructure.IChefCookingResourcesDownloaderErrorHandler, CookingFlow.Infrastructure.ChefCookingResourcesDownloaderErrorHandler>();

			builder.Register<IChefDishDescriptionPresenter, ChefDishDescriptionPresenter>();
			builder.Register<IChefDishDescriptionComponent, ChefDishDescriptionComponent>();
			builder.Register<IChefDishDescriptionPromoPresenter, ChefDishDescriptionPromoPresenter>();
			builder.Register<IChefDishDescriptionPromoBannerComponent, ChefDishDescriptionPromoBannerComponent>();
			builder.Register<IChefSpecialDishDescriptionTimerComponent, ChefSpecialDishDescriptionTimerComponent>();

			builder.Register<IChefMultipleCookSwitcherPresenter, ChefMultipleCookSwitcherPresenter>().ExternallyOwned();
			builder.Register<IChefMultipleCookSwitcherComponent, ChefMultipleCookSwitcherComponent>().ExternallyOwned();

			// IChefHandleRewardsPresenter also has two implementations, credits here and tier
			// points two lines below. Each is paired with its own animation component, and the
			// same rules for duplicate registrations apply.
			builder.Register<IChefHandleRewardsPresenter, Dish.ChefHandleCreditsPresenter>();
			builder.Register<IChefCreditsAnimationComponent, Dish.ChefCreditsAnimationComponent>();
			builder.Register<IChefHandleRewardsPresenter, Dish.ChefHandleTierPointsPresenter>();
			builder.Register<IChefTierPointsAnimationComponent, Dish.ChefTierPointsAnimationComponent>();
			
			builder.Register<Dish.IChefCookCollectShareComponent, Dish.ChefCookCollectShareComponent>();
			builder.RegisterController<Dish.ChefCookCollectShareController>();

			// The bar component keeps the default lifetime. The animation component and the
			// cooking and kitchen ingredient views after it are ExternallyOwned.
			builder.Register<IChefIngredientsBarComponent, ChefIngredientsBarComponent>();
			builder.Register<IChefFlyIngredientsAnimationComponent, ChefFlyIngredientsAnimationComponent>().ExternallyOwned();
			builder.Register<IChefIngredientCookingView, ChefIngredientCookingView>().ExternallyOwned();
			builder.Register<IChefIngredientKitchenView, ChefIngredientKitchenView>().ExternallyOwned();
			builder.Register<IChefIngredientsBarTableBindingFactory, ChefIngredientsBarTableBindingFactory>();

			builder.RegisterController<ChefMainMenuController>();
			builder.Register<IChefMainMenuView, ChefMainMenuView>().ExternallyOwned();

			builder.RegisterController<ChefKitchenMenuController>();
			builder.Register<IChefKitchenMenuTableDataModelFactory, ChefKitchenMenuTableDataModelFactory>();
			builder.Register<IChefKitchenMenuView, ChefKitchenMenuView>().ExternallyOwned();
			// The same generic dish view is registered as a concrete class for three view models:
			// plain, featured and secret. Nothing maps an interface to it, so a consumer must
			// request the exact closed type. A new view model also needs its own line.
			builder.Register<ChefKitchenMenuDishView<ChefKitchenMenuDishViewModel>>().ExternallyOwned();
			builder.Register<ChefKitchenMenuDishView<ChefKitchenMenuDishFeaturedViewModel>>().ExternallyOwned();
			builder.Register<ChefKitchenMenuDishView<ChefKitchenMenuDishSecretViewModel>>().ExternallyOwned();
			builder.Register<IChefKitchenMenuDishViewPresenter, ChefKitchenMenuDishViewPresenter>().ExternallyOwned();

			builder.RegisterController<ChefBannersPanelController>();
			builder.Register<IBannerViewsFactory, BannerViewsFactory>();
			builder.Register<IChefBannersPanelView, ChefBannersPanelView>().ExternallyOwned();

			// The slider controller and its ExternallyOwned component sit beside the banners panel
			// controller, view factory and view registered just above.
			builder.RegisterController<ChefBannersSliderController>();
			builder.Register<IChefBannersSliderComponent, ChefBannersSliderComponent>().ExternallyOwned();

			builder.Register<ISpecialDishComingSoonBannerView, SpecialDishComingSoonBannerView>().ExternallyOwned();

			// The leaderboard preview banner view is ExternallyOwned. The threshold and user
			// components it sits with keep the default lifetime.
			builder.RegisterController<LeaderBannerPreviewController>();
			builder.Register<ILeaderBoardPreviewBannerView, LeaderBoardPreviewBannerView>().ExternallyOwned();
			builder.Register<ILeaderBoardUnlockThresholdComponent, LeaderBoardUnlockThresholdComponent>();
			builder.Register<ILeaderBoardUserComponent, LeaderBoardUserComponent>();

			builder.Register<IChefBannersPanelLogoComponent, ChefBannersPanelLogoComponent>();

			builder.RegisterController<ChefMainPageNavigationController>();
			builder.Register<IChefMainPageNavigationComponent, ChefMainPageNavigationComponent>();

			builder.RegisterController<ChefMainPageTipsController>();
			builder.Register<IChefMainPageTipViewFactory, ChefMainPageTipViewFactory>();
			// The tip views are registered by concrete class with no interface, so anything that
			// creates them has to resolve the class itself. A new tip view class needs its own
			// registration here.
			builder.Register<ChefMainPageTipView>().ExternallyOwned();
			builder.Register<ChefMainPageTipWithTierView>().ExternallyOwned();
			builder.Register<ChefMainPageLeaderBoardFriendTipView>().ExternallyOwned();
			builder.Register<ChefMainPageLeaderBoardClosestFriendTipView>().ExternallyOwned();
			
			builder.Register<IChefGardenButtonComponent, ChefGardenButtonComponent>();
			
			builder.Register<IChefSpecialSignboardPresenter, ChefSpecialSignboardPresenter>().ExternallyOwned();
			builder.Register<IChefSpecialSignboardComponent, ChefSpecialSignboardComponent>();
			builder.Register<IChefSpecialDishInfoPopup, ChefSpecialDishInfoPopup>().ExternallyOwned();
			builder.Register<IShowSpecialDishInfoPopupCommand, ShowSpecialDishInfoPopupCommand>();

			// The main-and-kitchen page controller and the main page controller are registered
			// next to each other. IChefMainPage keeps the default lifetime, while
			// IChefMainAndKitchenPage above is ExternallyOwned.
			builder.RegisterController<ChefMainAndKitchenPageController>();
			builder.RegisterController<ChefMainPageController>();
			builder.Register<IChefMainPage, ChefMainPage>();

			builder.RegisterController<ChefBannersPanelTabsController>();
			builder.RegisterController<SpecialDishCharactersController>();

			builder.RegisterController<ChefMainAndKitchenPageBackgroundController>();
			builder.Register<IChefMainAndKitchenPageBackgroundView, ChefMainAndKitchenPageBackgroundView>().ExternallyOwned();

			builder.RegisterController<ChefMainPageBackgroundController>();

			builder.RegisterController<ChefSpecialDishLogoController>();

			builder.Register<IChefBannersPanelTabsComponent, ChefBannersPanelTabsComponent>().ExternallyOwned();
			builder.Register<IChefSpecialDishLogoComponent, ChefSpecialDishLogoComponent>();

			// Registrations from here to the end of the module cover the special-dish stamp card:
			// its controllers, popup, collection table, milestones, header, congratulation view
			// and animator.
			builder.RegisterController<ChefSpecialDishStampCardController>();
			builder.RegisterController<ChefSpecialDishStampCardPopupController>();

			builder.Register<IChefSpecialDishStampCardPopupViewFactory, ChefSpecialDishStampCardPopupViewFactory>();

			builder.RegisterController<ChefSpecialDishCollectionTableController>();
			builder.Register<IChefSpecialDishStampCardPopup, ChefSpecialDishStampCardPopup>().ExternallyOwned();
			builder.Register<IChefSpecialDishCollectionTableComponent, ChefSpecialDishCollectionTableComponent>().ExternallyOwned();
			builder.Register<ISpecialDishCollectionDishNameComponent, SpecialDishCollectionDishNameComponent>();
			// Past, active and future special-dish views are registered as concrete classes, the
			// same way as the kitchen dish views, so they are requested by class.
			builder.Register<ChefPastSpecialDishView>().ExternallyOwned();
			builder.Register<ChefActiveSpecialDishView>().ExternallyOwned();
			builder.Register<ChefFutureSpecialDishView>().ExternallyOwned();
			builder.Register<IChefSpecialDishMilestoneView, ChefSpecialDishMilestoneView>().ExternallyOwned();
			builder.Register<IChefSpecialDishMilestonesComponent, ChefSpecialDishMilestonesComponent>();
			
			builder.RegisterController<ChefSpecialDishMilestonesController>();
			
			builder.Register<IChefSpecialDishHeaderComponent, ChefSpecialDishHeaderComponent>();
			
			builder.RegisterController<ChefSpecialDishHeaderController>();
			
			builder.Register<IChefMilestoneCongratulationsDishView, ChefMilestoneCongratulationsDishView>();
			builder.Register<IChefSpecialDishMilestoneCongratulationComponent, ChefSpecialDishMilestoneCongratulationComponent>();
			
			builder.RegisterController<ChefSpecialDishMilestoneCongratulationController>();

			builder.Register<IChefSpecialDishStampCardAnimator, ChefSpecialDishStampCardAnimator>();
			// This is the one SingleInstance registration in the module. Every consumer that
			// resolves the animation provider through this builder shares one object, unlike the
			// animator registered just above.
			builder.Register<IChefSpecialDishStampCardAnimationProvider, ChefSpecialDishStampCardAnimationProvider>().SingleInstance();

			builder.Register<IChefSpecialDishBannerCheckReadyComponent, ChefSpecialDishBannerCheckReadyComponent>();
			builder.Register<IChefSpecialDishBannerIngredientsComponent, ChefSpecialDishBannerIngredientsComponent>().ExternallyOwned();
			
			// The banner presenter gets its IChefDisplayRewardPresenter[] dependency from this
			// custom parameter instead of the container's normal lookup. The lambda runs each time
			// the presenter is built and returns a one-element array holding a
			// ChefTierPointsRewardPresenter resolved from the container. Showing another reward
			// kind on this banner means adding its presenter to this array.
			builder.Register<IChefSpecialDishBannerPresenter, ChefSpecialDishBannerPresenter>()
				.WithParameter(new CustomParameter(typeof(IChefDisplayRewardPresenter[]), container => 
					new IChefDisplayRewardPresenter[] {container.Resolve<ChefTierPointsRewardPresenter>()}));
			
			// The banner view is ExternallyOwned, while the presenter it is paired with keeps the
			// default lifetime.
			builder.Register<IChefSpecialDishBannerView, ChefSpecialDishBannerView>().ExternallyOwned();
		}
	}
}
