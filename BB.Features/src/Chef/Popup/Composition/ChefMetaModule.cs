/*
 * Wires the Chef popup feature into the dependency container: the constructor captures a
 * ChefSession, and Load registers it along with the popup, navigation, data, leaderboard, garden,
 * pantry, tutorial, placeholder, reward and cooking-flow services. Many services are tied to the
 * lifetime scope tagged "Chef", so consumers resolved inside one such scope share a single
 * instance, while registrations without that call keep the container's default lifetime. Several
 * classes are exposed under more than one interface so that one object answers to each of them.
 * Load ends by calling two static helpers that add the cooking-flow animation, popup and overlay
 * registrations to the same builder.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.Chef.Common;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.DisplayingRewardsRepository;
using BB.Features.Chef.Infrastructure.Download;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Infrastructure.LeaderBoard;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Garden.UnavailablePopup;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Context;
using BB.Features.Chef.Popup.Infrastructure.Instrumentation;
using BB.Features.Chef.Popup.Infrastructure.LinkAction;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.IngredientInfoPopup.GiftCenter;
using BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator;
using BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator;
using BB.Features.Chef.Popup.Main.CookingFlow;
using BB.Features.Chef.Popup.Main.CookingFlow.Category.Completed;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.CookOffChallenge.RoundCompleted;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.LeaderBoardUnlocked;
using BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.HugeSuccess;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Unlocked;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.UnlockAnimation;
using BB.Features.Chef.Popup.Main.CookingFlow.SeedsUnlocked;
using BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Composition.Infra;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Views;
using BB.Features.User.Avatar.Views;
using Ioc;
using ContentSystem;

namespace BB.Features.Chef.Popup.Composition
{
	/// <summary>
	/// Keeps only the session handed in from outside; everything else it contributes is
	/// registrations made when Load runs.
	/// </summary>
	internal class ChefMetaModule : ICompositionModule
	{
		/// <summary>
		/// Set once in the constructor and read only in Load, which hands this exact object to the
		/// container.
		/// </summary>
		private readonly ChefSession _session;

		public ChefMetaModule(ChefSession session)
		{
			_session = session;
		} 

		public void Load(ContainerBuilder builder)
		{
			// Registering an existing object rather than a type means resolving ChefSession yields
			// the session given to the constructor instead of building a new one.
			builder.RegisterInstance(_session);
			builder.RegisterController<ChefController>();

			// ExternallyOwned leaves disposing of the popup to the code that uses it; the same
			// marker recurs on the views, popups and tooltips below.
			builder.Register<IChefPopup, ChefPopup>().ExternallyOwned();

			// The string "Chef" is the scope tag and must match the tag of the scope Chef services
			// are resolved in; a mismatch here or at any later use would break the per-scope
			// sharing of that service.
			builder.Register<ChefEventAggregator>()
				.InstancePerMatchingLifetimeScope("Chef");

			builder.Register<IChefNavigationService, ChefNavigationService>()
				.InstancePerMatchingLifetimeScope("Chef");

			// The navigation service and its holder are both Chef-scoped, so the holder an
			// instance of the service works with lives exactly as long as that scope.
			builder.Register<IChefNavigationHolder, ChefNavigationHolder>()
				.InstancePerMatchingLifetimeScope("Chef");

			builder.Register<IChefNavigationFailureHandler, ChefNavigationFailureHandler>();

			builder.Register<IChefStartupReportableErrorFactory, ChefStartupReportableErrorFactory>();

			builder.Register<IChefContextFactory, ChefContextFactory>();

			builder.Register<IChefStartupContextFactory, ChefStartupContextFactory>();

			builder.Register<IChefPageControllerFactory, ChefPageModuleControllerFactory>();
			builder.Register<IChefPageParametersFactory, ChefPageParametersFactory>();
			builder.RegisterController<ChefPageModuleController>();

			// Five appliers share one interface, so together they form a set; a consumer taking
			// every IChefLinkActionApplier sees each of them, and deleting a line drops that
			// applier from the set.
			builder.Register<IChefLinkActionApplier, ChefCategoryLinkActionApplier>();
			builder.Register<IChefLinkActionApplier, ChefDishLinkActionApplier>();
			builder.Register<IChefLinkActionApplier, ChefLeaderBoardLinkActionApplier>();
			builder.Register<IChefLinkActionApplier, ChefGoldenPantryLinkActionApplier>();
			builder.Register<IChefLinkActionApplier, ChefFeatureAreaLinkActionApplier>();

			builder.RegisterController<ChefDataUpdateController>();
			builder.RegisterController<ChefPantryPassRequestsController>();
			
			// Infrastructure
			builder.Register<IChefUpdateTimeProvider, ChefUpdateTimeProvider>();
			builder.Register<IRequestChefGetDataCommand, RequestChefGetDataCommand>();
			// The handler is a generic closed over ChefGetDataResponseDto, so only this exact
			// closed interface resolves to it, not the same handler interface for another response
			// DTO.
			builder.Register<IChefBaseResponseHandler<ChefGetDataResponseDto>, ChefGetDataResponseHandler<ChefGetDataResponseDto>>();
			builder.Register<IChefDataFacade, ChefDataFacade>();
			builder.Register<IRestaurantModelFactory, RestaurantModelFactory>();
			builder.Register<IChefCookStateTypeConverter, ChefCookStateTypeConverter>();
			builder.Register<IChefSpecialDishStampCardModelConverter, ChefSpecialDishStampCardModelConverter>();

			// Chef-scoped so that all consumers in one Chef scope share a single update service
			// and whatever state it holds.
			builder.Register<IChefDataUpdateService, ChefDataUpdateService>()
				.InstancePerMatchingLifetimeScope("Chef");

			// IngredientInfoPopup
			builder.RegisterContentView<ChefGiftCenterTooltip>();

			builder.Register<IVideoPlayerAdditionalInstrumentationFactory, ChefSetVideoPlayerInstrumentationFactory>();
			builder.Register<IVideoPlayerInstrumentation, ChefSetVideoPlayerInstrumentation>();

			// Leaderboard

			builder.Register<IChefLeaderBoardsService, ChefLeaderBoardsService>();

			builder.Register<ILeaderBoardsDynamicConfig, LeaderBoardsDynamicConfig>()
				.InstancePerMatchingLifetimeScope("Chef");

			builder.Register<ILeaderBoardsModelConverter, LeaderBoardsModelConverter>();
			builder.Register<ILeaderBoardsResponseValidator, LeaderBoardsResponseValidator>();
			builder.Register<ILeaderBoardsResponseProcessor, LeaderBoardsResponseProcessor>();
			builder.Register<IShowLeaderBoardUnavailableTooltipCommand, ShowLeaderBoardUnavailableTooltipCommand>();

			// Garden
			builder.Register<IChefGardenService, ChefGardenService>()
				.InstancePerMatchingLifetimeScope("Chef");

			builder.Register<IChefGardenModelConverter, ChefGardenModelConverter>();
			builder.Register<IShowGardenUnavailablePopupCommand, ShowGardenUnavailablePopupCommand>();

			builder.Register<IChefGardenUnavailablePopup, ChefGardenUnavailablePopup>().ExternallyOwned();

			// Impressions 
			builder.Register<IChefImpressionFactory, ChefImpressionFactory>();

			builder.Register<IChefImpressionService, ChefImpressionService>();

			// Gift Center
			builder.Register<IRestrictedGiftFriendTemplateComponent, ChefRestrictedFriendTemplateComponent>();

			builder.Register<IGiftCenterTooltipFactory, ChefGiftCenterTooltipFactory>();

			// PantryPass
			builder.Register<IChefIngredientSignatureComponent, ChefIngredientSignatureComponent>();
			// The loader config and the loader itself are both Chef-scoped, so the one loader
			// built per scope is also what WebAvatarViewFactory receives below.
			builder.Register<IChefWebImageLoaderDynamicConfig, ChefWebImageLoaderDynamicConfig>()
				.InstancePerMatchingLifetimeScope("Chef");

			builder.Register<ChefWebImageLoader>()
				.InstancePerMatchingLifetimeScope("Chef");

			// WithParameter fills any constructor parameter of type WebImageLoader from the
			// Chef-scoped ChefWebImageLoader, which must therefore be assignable to
			// WebImageLoader; without it the factory would get whatever WebImageLoader the
			// container otherwise supplies.
			builder.Register<IWebAvatarViewFactory, WebAvatarViewFactory>()
				.WithParameter(new CustomParameter(typeof(WebImageLoader), c => c.Resolve<ChefWebImageLoader>()));

			// Tutorial
			builder.Register<ChefViewsProvider>()
				.As<IChefViewsProvider>()
				.As<IChefMenuTutorialViewInformer>()
				.As<IChefIngredientsBarTutorialViewInformer>()
				.As<IChefDishTutorialViewInformer>()
				.As<IChefCookCollectShareTutorialViewInformer>()
				.As<IChefMainPageBackgroundTutorialViewInformer>()
				.As<IChefGardenButtonTutorialViewInformer>()
				.InstancePerMatchingLifetimeScope("Chef");

			// Placeholder
			builder.Register<ChefPlaceholderResolver>()
				.As<IChefPlaceholderResolver>()
				.As<IChefPlaceholderProvider>()
				.InstancePerMatchingLifetimeScope("Chef");

			// As with the general placeholder resolver above, one Chef-scoped object serves both
			// the resolver and provider interfaces, so both reach the same instance within a
			// scope; the kitchen-page pair below follows the same pattern.
			builder.Register<ChefMainPagePlaceholderResolver>()
				.As<IChefMainPagePlaceholderResolver>()
				.As<IChefMainPagePlaceholderProvider>()
				.InstancePerMatchingLifetimeScope("Chef");
			
			builder.Register<ChefKitchenPagePlaceholderResolver>()
				.As<IChefKitchenPagePlaceholderResolver>()
				.As<IChefKitchenPagePlaceholderProvider>()
				.InstancePerMatchingLifetimeScope("Chef");
			
			// Holders
			builder.Register<ChefGoldenPantryDataManager>()
				.As<IChefResponseProcessor>()
				.As<IChefGoldenPantryDataProvider>() 
				.InstancePerMatchingLifetimeScope("Chef");

			// Chef-scoped, so every consumer in one scope drives the same checkout animator.
			builder.Register<ChefPantryPassCheckoutAnimator>()
				.As<IChefPantryPassCheckoutAnimator>()
				.InstancePerMatchingLifetimeScope("Chef");

			// Registered by concrete type only, so consumers must ask for ChefPantryPassBasketView
			// itself; the flying ingredient view below is registered the same way.
			builder.Register<ChefPantryPassBasketView>().ExternallyOwned();

			builder.Register<ChefPantryPassFlyingIngredientView>().ExternallyOwned();

			builder.Register<IChefBackButtonLocker, ChefBackButtonLocker>();

			// Displaying rewards on main popup
			builder.Register<ChefCreditsRewardPresenter>()
				.As<IChefDishDisplayRewardPresenter>()
				.As<IChefDisplayRewardPresenter>();
			
			builder.Register<ChefCreditsComponent>()
				.As<IChefCreditsComponent>();
			
			// AsSelf keeps the concrete type resolvable next to the interface, since listing As
			// alone exposes only the named interfaces; ChefCreditsRewardPresenter above has no
			// AsSelf and is reachable only through its two interfaces.
			builder.Register<ChefTierPointsRewardPresenter>()
				.As<IChefDisplayRewardPresenter>()
				.AsSelf();

			builder.Register<ChefTierPointsComponent>()
				.As<IChefTierPointsComponent>();

			// Joins ChefCreditsRewardPresenter in the IChefDishDisplayRewardPresenter set, just as
			// ChefTierPointsRewardPresenter joins it in the IChefDisplayRewardPresenter set, so a
			// consumer taking either set receives two presenters.
			builder.Register<ChefDishTierPointsRewardPresenter>()
				.As<IChefDishDisplayRewardPresenter>();

			builder.Register<ChefShortFormatTierPointsComponent>()
				.As<IChefShortFormatTierPointsComponent>();

			// Holders
			builder.Register<ChefChestInfoManager>()
				.As<IChefResponseProcessor>()
				.As<IChefChestInfoProvider>()
				.InstancePerMatchingLifetimeScope("Chef");


			// CookingFlow
			builder.RegisterController<ChefCookingFlowController>();

			builder.Register<ChefCookingFlowFactory>()
				.As<IChefCookingFlowFactory>();

			builder.Register<ChefCookingFlowHandler>()
				.As<IChefCookingFlowHandler>();

			// The manager and data holder are Chef-scoped while the factory and handler keep the
			// default lifetime, so every flow piece resolved in one scope shares one manager and
			// one data object.
			builder.Register<ChefCookingFlowManager>()
				.As<IChefCookingFlowManager>()
				.InstancePerMatchingLifetimeScope("Chef");

			// One instance answers to both the holder and the provider interface, so code using
			// either one in the same scope addresses the same object.
			builder.Register<ChefCookingFlowDataHolder>()
				.As<IChefCookingFlowDataHolder>()
				.As<IChefCookingFlowDataProvider>()
				.InstancePerMatchingLifetimeScope("Chef");

			// This manager and ChefDisplayingRewardsRepository below both join the
			// IChefCookResponseProcessor set, distinct from the IChefResponseProcessor set joined
			// by the golden pantry and chest managers; each is also the scoped source for its own
			// provider interface, so processor and reader share one object.
			builder.Register<ChefCategoryCompletionDataManager>()
				.As<IChefCookResponseProcessor>()
				.As<IChefCategoryCompletionFeatureProvider>()
				.InstancePerMatchingLifetimeScope("Chef");

			builder.Register<ChefDisplayingRewardsRepository>()
				.As<IChefCookResponseProcessor>()
				.As<IChefDisplayingRewardsRepository>()
				.InstancePerMatchingLifetimeScope("Chef");

			// AsSelf alone makes it resolvable only by its concrete type and by no interface.
			builder.Register<ChefShowingBehaviorFactory>().AsSelf();

			builder.Register<LeaderBoardUnavailableTooltip>().As<ILeaderBoardUnavailableTooltip>()
				.ExternallyOwned();

			// The decorator wraps the IAsyncUiFactory registration, so consumers receive
			// ChefAsyncUiFactoryMonitoringDecorator around the inner factory instead of the
			// factory itself.
			builder.RegisterDecorator<IAsyncUiFactory, ChefAsyncUiFactoryMonitoringDecorator>();
			// global:: makes ApiCommunication bind from the root namespace rather than from any
			// nested namespace of that name visible here; the logger is then wrapped the same way
			// as the UI factory above.
			builder.RegisterDecorator<global::ApiCommunication.Logger.IApiLogger, ChefApiLoggerLoadingMonitoringDecorator>();

			builder.RegisterController<ChefLazyLoadingController>();
			builder.Register<IChefPageLazyLoadingResourcesPathProvider, ChefPageLazyLoadingResourcesPathProvider>();

			builder.Register<IChefFeaturesAreaTabProvider, ChefFeaturesAreaTabProvider>();

			// Both helpers write to the same builder, so their registrations count as part of this
			// module exactly as if they were written inline in Load.
			LoadCookingFlowCommonRegistrations(builder);
			LoadCookingFlowMainPageRegistrations(builder);
		}

		/// <summary>
		/// Animation services shared by cooking-flow pages; of these, only the fly-credits
		/// component is marked externally owned.
		/// </summary>
		private static void LoadCookingFlowCommonRegistrations(ContainerBuilder builder)
		{
			builder.Register<IChefCollectCreditsAnimator, ChefCollectCreditsAnimator>();
			builder.Register<IChefFlyCreditsAnimationComponent, ChefFlyCreditsAnimationComponent>()
				.ExternallyOwned();

			builder.Register<IChefTiersButtonAnimationComponent, ChefTiersButtonAnimationComponent>();
		}
		
		/// <summary>
		/// Registers the fly-reward presenters and the post-cook popups and overlays; most pair a
		/// RegisterController call with an externally owned view, and several add an open or show
		/// command next to them.
		/// </summary>
		private static void LoadCookingFlowMainPageRegistrations(ContainerBuilder builder)
		{
			builder.Register<IChefFlyCreditsAnimationConfigFactory, ChefFlyCreditsAnimationConfigFactory>();
			// ChefFlyCreditsAnimationPresenter is registered twice: this unkeyed entry joins the
			// IChefFlyRewardsAnimationPresenter set with ChefFlyTierPointsAnimationPresenter,
			// while the keyed copy below lets a consumer ask for the credits presenter alone.
			builder.Register<IChefFlyRewardsAnimationPresenter, ChefFlyCreditsAnimationPresenter>()
				.ExternallyOwned();
			
			// The key string has to match the one used at the keyed lookup; any difference leaves
			// that lookup with no registration to find.
			builder.Register<IChefFlyRewardsAnimationPresenter, ChefFlyCreditsAnimationPresenter>()
				.Keyed("ChefFlyCreditsAnimationPresenter")
				.ExternallyOwned();
			
			builder.Register<IChefFlyCreditsSourceComponent, ChefFlyCreditsSourceComponent>();

			// Second member of the unkeyed presenter set; with no keyed entry of its own it is
			// reached only through the set or a plain resolve of the interface.
			builder.Register<IChefFlyRewardsAnimationPresenter, ChefFlyTierPointsAnimationPresenter>()
				.ExternallyOwned();

			builder.Register<IChefFlyTierPointsAnimationComponent, ChefFlyTierPointsAnimationComponent>();
			
			builder.Register<IChefFlyTierPointsSourceComponent, ChefFlyTierPointsSourceComponent>();

			// Category completed overlay
			builder.RegisterController<ChefCategoryCompletedOverlayController>();

			builder.Register<IChefCategoryCompletedOverlayView, ChefCategoryCompletedOverlayView>()
				.ExternallyOwned();

			// Restaurant Completed popup
			builder.Register<IOpenChefRestaurantCompletedPopupCommand, OpenChefRestaurantCompletedPopupCommand>();
			// Unlike the other popups, the restaurant-completed flow also registers a controller
			// factory, and both its popup and its badge view are externally owned.
			builder.Register<IChefRestaurantCompletedPopupControllerFactory, ChefRestaurantCompletedPopupControllerFactory>();
			builder.RegisterController<ChefRestaurantCompletedPopupController>();
			builder.Register<IChefRestaurantCompletedPopup, ChefRestaurantCompletedPopup>()
				.ExternallyOwned();
			builder.Register<IChefRestaurantCompletedBadgeView, ChefRestaurantCompletedBadgeView>()
				.ExternallyOwned();
			
			// Round completed popup
			builder.RegisterController<ChefRoundCompletedPopupController>();

			builder.Register<IChefRoundCompletedPopup, ChefRoundCompletedPopup>()
				.ExternallyOwned();
			
			// Secret Category Unlocked overlay
			builder.RegisterController<ChefSecretCategoryUnlockedOverlayController>();

			builder.Register<IChefSecretCategoryUnlockedOverlayView, ChefSecretCategoryUnlockedOverlayView>()
				.ExternallyOwned();
			
			// Secret Category Unlock Animations overlay
			builder.RegisterController<ChefSecretCategoryUnlockAnimationController>();

			builder.Register<IChefSecretCategoryUnlockAnimationView, ChefSecretCategoryUnlockAnimationView>()
				.ExternallyOwned();

			// Secret Category Completed popup
			builder.Register<IOpenChefSecretCategoryCompletedPopupCommand, OpenChefSecretCategoryCompletedPopupCommand>();
			builder.RegisterController<ChefSecretCategoryCompletedPopupController>();
			builder.Register<IChefSecretCategoryCompletedPopup, ChefSecretCategoryCompletedPopup>()
				.ExternallyOwned();

			// Hugh Success popup
			builder.Register<IOpenHugeSuccessPopupCommand, OpenHugeSuccessPopupCommand>();
			builder.Register<IHugeSuccessPopup, HugeSuccessPopup>().ExternallyOwned();

			// Tier Level Up popup
			builder.Register<IOpenChefTierLevelUpPopupCommand, OpenChefTierLevelUpPopupCommand>();
			// The tier level-up popup has a download command as well as an open command, both
			// registered next to its controller and externally owned view.
			builder.Register<IDownloadChefTierLevelUpPopupCommand, DownloadChefTierLevelUpPopupCommand>();
			builder.RegisterController<ChefTierLevelUpPopupController>();
			builder.Register<IChefTierLevelUpPopup, ChefTierLevelUpPopup>()
				.ExternallyOwned();

			// Leaderboard unlocked popup
			builder.Register<IShowLeaderBoardUnlockedPopupCommand, ShowLeaderBoardUnlockedPopupCommand>();
			builder.Register<ILeaderBoardUnlockedPopup, LeaderBoardUnlockedPopup>().ExternallyOwned();

			// Garden unlocked
			builder.RegisterController<GardenSeedsUnlockedPopupController>();
			builder.Register<IChefGardenSeedsUnlockedPopup, ChefGardenSeedsUnlockedPopup>().ExternallyOwned();

			// Tooltip
			builder.Register<IChefSendTooltipImpressionCommand, ChefSendTooltipImpressionCommand>();
			// Trade offer
			builder.Register<IChefTradeOfferModelConverter, ChefTradeOfferModelConverter>();
		}
	}
}
