/*
 * Registers the chef feature's commands, services, popups, views, controllers and
 * loading-monitoring pieces with the container builder whenever the composition infrastructure
 * calls Load. Most lines map an interface to one implementation with the builder's default
 * lifetime. A few services are shared per "Authenticated" lifetime scope, one aggregator is a
 * single instance, and many views and components are marked ExternallyOwned. A countdown is
 * registered under a key and handed to the indication service through a named parameter, and two
 * decorators wrap downloader and controller-factory services for monitoring. Nothing is resolved
 * here; the method only records registrations.
 */
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.Nfc;
using BB.Features.Chef.Common;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.External.Announcements.StartCooking;
using BB.Features.Chef.External.Bsn;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent;
using BB.Features.Chef.External.Bsn.IngredientInfoPopup;
using BB.Features.Chef.External.CollectIngredients;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.External.CollectIngredients.Infrastructure;
using BB.Features.Chef.External.FeaturedDocks;
using BB.Features.Chef.External.FeaturedDocks.View;
using BB.Features.Chef.External.PantryPass;
using BB.Features.Chef.External.Rewards;
using BB.Features.Chef.External.StarterPack;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.TiersTablePopup;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.GiftCenter;
using BB.Features.Infra;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.Utils;

using Ioc;

using Monosyne;
using IChefDockView = BB.Features.Chef.External.FeaturedDocks.View.IChefDockView;

namespace BB.Features.Chef.External.Composition
{
    /// <summary>
    /// Keeps no state of its own, so loading it only adds registrations to the builder it is given.
    /// </summary>
    internal class ChefModule : ICompositionModule
    {
        /// <summary>
        /// Each call adds the same fixed set of registrations without conditions. Order matters
        /// only where one registration names another, as with the keyed countdown and its consumer;
        /// plain interface mappings can be moved freely.
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IOpenChefCommand, OpenChefCommand>();
            builder.Register<IOpenAvailableChefCommand, OpenAvailableChefCommand>();
            builder.Register<IChefRootModulesFactory, ChefRootModulesFactory>();
            builder.Register<IChefProcessCloseCommand, ChefProcessCloseCommand>();
            builder.Register<IMapPanelFeatureLauncher, ChefMapPanelFeatureLauncher>();
            builder.Register<IChefLinkActionConverter, ChefLinkActionConverter>();
            builder.Register<IChefLinkActionHandler, ChefLinkActionHandler>();
            // The countdown is keyed with nameof(ChefModule), which yields the string
            // "ChefModule", and its IFramePulse is resolved by the name "FramePulse" from nameof.
            // The key must match the one that NewFriendsCenterButtonIndicationService asks for
            // further down. Both sides use nameof(ChefModule), so renaming the class keeps them in
            // step. The "FramePulse" name must still match however the pulse itself is registered.
            builder.Register<ICountdown, Countdown>().Keyed(nameof(ChefModule)).WithParameter(new ResolvedParameter(typeof(IFramePulse), nameof(Monosyne.FramePulse))).ExternallyOwned();
            builder.Register<IRewardProcessor, ChefRewardProcessor>();
            // One registration is exposed as both IChefEventProducer and IChefEventDispatcher.
            // Within an "Authenticated" scope, both interfaces therefore resolve to the same
            // ChefEventDispatcher instance, and events given to the producer side reach that same
            // object.
            builder.Register<ChefEventDispatcher>().As<IChefEventProducer>().As<IChefEventDispatcher>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IChefLobbyProcessor, ChefLobbyProcessor>();
            builder.Register<IChefApi, ChefApi>();
            builder.Register<IChefResourcesPathResolver, ChefResourcesPathResolver>();
            builder.Register<IChefRewardViewFactory, ChefRewardViewFactory>();
            // Shared per "Authenticated" scope, so every consumer resolved in that scope gets the
            // same tip holder instance instead of a fresh one.
            builder.Register<IChefTipHolder, ChefTipHolder>().InstancePerMatchingLifetimeScope("Authenticated");
            // Bound to the closed generic IRequestCollector<ChefExternalTipDto>, so only consumers
            // asking for a collector of that exact DTO type receive ChefTipCollector.
            builder.Register<IRequestCollector<ChefExternalTipDto>, ChefTipCollector>();
            builder.Register<IChefTipModelValidator, ChefTipModelValidator>();
            builder.Register<IChefTipViewFactory, ChefTipViewFactory>();
            // The tip views in this group are ExternallyOwned, which leaves their disposal outside
            // the container. Each view type still gets its own interface so the tip view factory
            // can resolve them individually.
            builder.Register<IChefDishTipView, ChefDishTipView>().ExternallyOwned();
            builder.Register<IChefGardenTipView, ChefGardenTipView>().ExternallyOwned();
            builder.Register<IChefTipDishView, ChefTipDishView>().ExternallyOwned();
            builder.Register<IChefTipIngredientView, ChefTipIngredientView>().ExternallyOwned();
            builder.Register<IChefMissionCoolOffTipView, ChefMissionCoolOffTipView>().ExternallyOwned();
            builder.Register<IChefMissionStartedTipView, ChefMissionStartedTipView>().ExternallyOwned();
            builder.Register<IChefMissionProgressionTipView, ChefMissionProgressionTipView>().ExternallyOwned();
            builder.Register<IChefMissionProgressionReadyToCollectTipView, ChefMissionProgressionReadyToCollectTipView>().ExternallyOwned();
            builder.Register<IChefMissionReadyToCollectTipView, ChefMissionReadyToCollectTipView>().ExternallyOwned();
            builder.Register<IChefMissionNewBasketChaseTipView, ChefMissionNewBasketChaseTipView>().ExternallyOwned();
            builder.Register<IChefMissionProgressComponent, ChefMissionProgressComponent>();
            builder.Register<IChefAssetLoader, ChefAssetLoader>();
            builder.Register<IShowChefStartCookingPopupCommand, ShowChefStartCookingPopupCommand>();
            builder.Register<IChefStartCookingPopup, ChefStartCookingPopup>().ExternallyOwned();
            builder.Register<IChefAnalytics, ChefAnalytics>();
            builder.Register<IHandleIngredientsRewardsCommand, HandleIngredientsRewardsCommand>();
            builder.Register<IChefGetInventoryIngredientsCommand, ChefGetInventoryIngredientsCommand>();
            builder.Register<IChefCollectIngredientsPopupModelProvider, ChefCollectIngredientsPopupModelProvider>();
            builder.Register<IChefCollectIngredientsPopupResourcesPathsProvider, ChefCollectIngredientsPopupResourcesPathsProvider>();
            // Registered as its concrete class with no interface, so consumers depend on
            // ChefSettings directly. There is one instance per "Authenticated" scope.
            builder.Register<ChefSettings>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IShowChefStarterPackPopupCommand, ShowChefStarterPackPopupCommand>();
            builder.Register<IChefStarterPackPopup, ChefStarterPackPopup>();
            builder.Register<IRequestChefGetTiersTableCommand, RequestChefGetTiersTableCommand>();
            builder.Register<IOpenChefTiersTablePopupCommand, OpenChefTiersTablePopupCommand>();
            // Controllers go through RegisterController rather than Register, which takes only the
            // concrete controller type.
            builder.RegisterController<CollectPantryPassController>();
            builder.RegisterController<CollectPantryPassBenefitController>();
            builder.Register<ICollectPantryPassPopup, CollectPantryPassPopup>().ExternallyOwned();
            builder.Register<ICollectPantryPassComponent, CollectPantryPassComponent>();
            builder.Register<IHandlePantryPassRewardsCommand, HandlePantryPassRewardsCommand>();
            builder.Register<IHandlePantryPassBenefitRewardsCommand, HandlePantryPassBenefitRewardsCommand>();
            // Scoped to "Authenticated" so the dock icon info is shared by every consumer within a
            // scope.
            builder.Register<IChefDockIconInfoProvider, ChefDockIconInfoProvider>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.RegisterController<ChefFeaturedDockIconController>();
            builder.Register<IChefDockView, ChefDockView>().ExternallyOwned();
            builder.Register<IChefDockIconBadgesComponent, ChefDockIconBadgesComponent>().ExternallyOwned();
            builder.Register<IChefDockIconGardenIndicatorComponent, ChefDockIconGardenIndicatorComponent>();
            builder.Register<IChefDockIconMissionIndicatorComponent, ChefDockIconMissionIndicatorComponent>().ExternallyOwned();
            // Keyed by ItemType.Chef, so this wrapper is obtained by asking for IDockIconWrapper
            // with that item-type key rather than as a plain unkeyed resolve.
            builder.Register<IDockIconWrapper, ChefDockIconWrapper>().Keyed(ItemType.Chef).ExternallyOwned();
            builder.Register<IChefPantryPassTooltipsModelProvider, ChefPantryPassTooltipsModelProvider>().InstancePerMatchingLifetimeScope("Authenticated");
            // The GiftCenter prefix picks this handler type explicitly by its namespace.
            builder.Register<ISendGiftResponseHandler, GiftCenter.ChefSendGiftResponseHandler>();
            // AsSelf registers the factory under its own class, so consumers take
            // ChefPopupShowingBehaviorFactory rather than an interface.
            builder.Register<ChefPopupShowingBehaviorFactory>().AsSelf();
            builder.Register<IRequestChefCollectMissionRewardsCommand, RequestChefCollectMissionRewardsCommand>();
            // SingleInstance gives one aggregator for the whole container. It outlives any
            // "Authenticated" scope, unlike the scoped services above.
            builder.Register<ChefLoadingMonitoringEventAggregator>().SingleInstance();
            // RegisterDecorator wraps the IRemoteResourceDownloader already registered with the
            // builder, so resolving that interface yields the monitoring decorator around it. The
            // next line does the same for IControllerFactory.
            builder.RegisterDecorator<IRemoteResourceDownloader, ChefRemoteResourceDownloaderMonitoringDecorator>();
            builder.RegisterDecorator<IControllerFactory, ChefControllerFactoryLoadingMonitoringDecorator>();
            builder.Register<IChefResourcesDownloadingDataProvider, ChefResourcesDownloadingDataProvider>();
            builder.Register<IChefCpuLoadingOperationsDurationProvider, ChefCpuLoadingOperationsDurationProvider>();
            builder.Register<IChefApiRequestsExecutionDurationProvider, ChefApiRequestsExecutionDurationProvider>();
            // Unlike the duration providers it draws on by name, the monitoring service is
            // ExternallyOwned.
            builder.Register<IChefLoadingMonitoringService, ChefLoadingMonitoringService>().ExternallyOwned();
            builder.Register<IChefIngredientModelConverter, ChefIngredientModelConverter>();
            builder.Register<IChefNfcIngredientInfoContentView, ChefNfcIngredientInfoContentView>().ExternallyOwned();
            builder.Register<IChefNfcIngredientInfoPopup, ChefNfcIngredientInfoPopup>().ExternallyOwned();
            builder.Register<IChefNfcIngredientInfoPopupFactory, ChefNfcIngredientInfoPopupFactory>();
            builder.Register<IShowChefNfcIngredientInfoPopupCommand, ShowChefNfcIngredientInfoPopupCommand>();
            builder.Register<IngredientInfoShowingBehaviorFactory>().AsSelf();
            // AsSelf added after the interface mapping also exposes the view as
            // ChefDishIngredientInfoPopupView, so it can be resolved either way.
            builder.Register<IChefDishIngredientInfoPopupView, ChefDishIngredientInfoPopupView>().AsSelf().ExternallyOwned();
            builder.Register<INewFriendsCenterFeatureInitializer, ChefNewFriendsCenterFeatureInitializer>();
            builder.Register<IChefIngredientRequestsModelConverter, ChefIngredientRequestsModelConverter>();
            builder.Register<IShowChefHelpFriendsPopupCommand, ShowChefHelpFriendsPopupCommand>();
            builder.Register<IChefHelpFriendsPopup, ChefHelpFriendsPopup>().ExternallyOwned();
            builder.Register<IChefHelpFriendsPopupFactory, ChefHelpFriendsPopupFactory>();
            builder.Register<IChefHelpFriendsTableComponent, ChefHelpFriendsTableComponent>().ExternallyOwned();
            builder.Register<ChefHelpFriendsTableItemView>().ExternallyOwned();
            builder.RegisterController<ChefHelpFriendsPopupController>();
            builder.RegisterController<ChefHelpFriendsButtonController>();
            builder.Register<IChefHelpFriendsService, ChefHelpFriendsService>();
            builder.Register<IChefHelpFriendsButtonComponent, ChefHelpFriendsButtonComponent>().ExternallyOwned();
            builder.Register<IChefIngredientsGiftingService, ChefIngredientsGiftingService>();
            builder.Register<IChefIngredientsGiftingConverter, ChefIngredientsGiftingConverter>();
            builder.Register<IChefHelpsCountAreaComponent, ChefHelpsCountAreaComponent>().ExternallyOwned();
            builder.Register<IGetIngredientRequestsIndicationStatusCommand, GetIngredientRequestsIndicationStatusCommand>();
            builder.Register<INewFriendsCenterButtonIndicationProvider, ChefNewFriendsCenterButtonIndicationProvider>().ExternallyOwned();
            // The ingredient requests repository is shared per "Authenticated" scope, so the
            // popups, button and indication providers resolved in one scope all see the same
            // instance.
            builder.Register<IChefIngredientRequestsRepository, ChefIngredientRequestsRepository>().InstancePerMatchingLifetimeScope("Authenticated");
            // The ICountdown constructor parameter is filled from the registration keyed
            // "ChefModule" above, not from any unkeyed ICountdown.
            builder.Register<INewFriendsCenterButtonIndicationService, NewFriendsCenterButtonIndicationService>()
                .WithResolveNamedParameter(typeof(ICountdown), nameof(ChefModule)).ExternallyOwned();
            builder.Register<IRequestActiveRestaurantCommand, RequestActiveRestaurantCommand>();
            builder.Register<IChefBaseResponseHandler, ChefBaseResponseHandler>();
            // The generic handler is registered once per closed response DTO type. The three lines
            // cover the collect-mission-rewards, ingredient-shuffle and hourly-chest responses. A
            // new response type needs its own line or it cannot be resolved through this
            // interface.
            builder.Register<IChefFeaturedBaseResponseHandler<ChefCollectMissionRewardsResponseDto>, ChefFeaturedBaseResponseHandler<ChefCollectMissionRewardsResponseDto>>();
            builder.Register<IChefFeaturedBaseResponseHandler<ChefIngredientShuffleResponse>, ChefFeaturedBaseResponseHandler<ChefIngredientShuffleResponse>>();
            builder.Register<IChefFeaturedBaseResponseHandler<ChefCollectHourlyChestResponseDto>, ChefFeaturedBaseResponseHandler<ChefCollectHourlyChestResponseDto>>();
            // Registered through RegisterForDecorating instead of Register, marking
            // ChefFeaturedDocksItemsFactory as the inner implementation meant to be wrapped for
            // IChefFeaturedDocksItemsFactory.
            builder.RegisterForDecorating<IChefFeaturedDocksItemsFactory, ChefFeaturedDocksItemsFactory>();
        }
    }
}
