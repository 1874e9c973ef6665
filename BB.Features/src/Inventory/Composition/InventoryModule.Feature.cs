/*
 * Registers the inventory feature's commands, controllers, views, factories, path resolvers,
 * analytics and server communication types with the container when Load runs. Registrations are
 * grouped by area: user info and country selection, city postcards, collection items, city tiers,
 * tournament rewards, custom daubers, avatar frames, achievements, popups, collection puzzles and
 * the collection items API. Most types use the default lifetime. A few are shared as single
 * instances, one path resolver is scoped to the "Authenticated" lifetime scope, and many views are
 * marked ExternallyOwned. Controllers that create other controllers through IControllerFactory
 * rely on those being registered here, as CityTiersInformationController does with
 * TierInformationController.
 */
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.Inventory.AvatarFrames;
using BB.Features.Inventory.AvatarFrames.Views;
using BB.Features.Inventory.CityPostcards;
using BB.Features.Inventory.CityPostcards.Views;
using BB.Features.Inventory.CityTitle.Views;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Analytics;
using BB.Features.Inventory.CollectionItems.Communication.Api;
using BB.Features.Inventory.CollectionItems.Communication.Service;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Component;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Inventory.CollectionItems.DataConverter;
using BB.Features.Inventory.CollectionItems.Description;
using BB.Features.Inventory.CollectionItems.Description.Common;
using BB.Features.Inventory.CollectionItems.Description.Views;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.CollectionItems.Tournament;
using BB.Features.Inventory.CollectionItems.Tournament.Views;
using BB.Features.Inventory.CustomDaubers;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Features.Inventory.Popups.Achievements.Views;
using BB.Features.Inventory.Popups.Collections.Views;
using BB.Features.Inventory.Popups.Tiers;
using BB.Features.Inventory.Popups.Tiers.Puzzles;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Common;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Views;
using BB.Features.Inventory.Popups.Tiers.Views;
using BB.Features.Inventory.UserInfo;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.Resources.Dynamic;
using Ioc;

namespace BB.Features.Inventory.Composition
{
    public class InventoryModule : ICompositionModule
    {
        /// <summary>
        /// Only adds registrations and resolves nothing, so the order of calls inside does not
        /// decide which type depends on which.
        /// </summary>
        public void Load(ContainerBuilder container)
        {
            // Commands that open the user's or a friend's inventory and that update equipment are
            // the entry points into this feature from other code.
            container.Register<IOpenUserInventoryCommand, OpenUserInventoryCommand>();
            container.Register<IUpdateEquipmentCommand, UpdateEquipmentCommand>();
            container.Register<IOpenFriendInventoryCommand, OpenFriendInventoryCommand>();

            container.Register<IOpenCollectionItemDescriptionCommand, OpenCollectionItemDescriptionCommand>();
            // Written with full namespaces because BB.Features.Inventory.Popups.Collections itself
            // is not among the using directives; only its Views namespace is.
            container.Register<BB.Features.Inventory.Popups.Collections.IOpenBlitzyTreasureDuplicatesConverterCommand, BB.Features.Inventory.Popups.Collections.OpenBlitzyTreasureDuplicatesConverterCommand>();

            // IViewProviderFactory is registered apart from the concrete IViewProvider<T>
            // registrations further down for collection items and custom daubers.
            container.Register<IViewProviderFactory, ViewProviderFactory>();

            container.RegisterController<InventoryController>();
            container.RegisterController<InventoryLoadController>();
            container.RegisterController<InventoryTabsController>();
            // AsImplementedInterfaces with SingleInstance makes every consumer that asks for any
            // of the dispatcher's interfaces receive the same object for the container's life.
            container.Register<InventoryEventDispatcher>()
                   .AsImplementedInterfaces()
                   .SingleInstance();

            container.RegisterController<UserInfoTabController>();
            container.RegisterController<SelectCountryController>();
            // Also exposed as ICheckpointAssetsPathProvider; InventoryPathResolver below is
            // registered under that service too, so code that takes that service can see two
            // providers.
            container.Register<IFlagPathResolver, FlagPathResolver>()
                .As<ICheckpointAssetsPathProvider>();
            // A single shared factory serves every flag view request.
            container.Register<IFlagViewFactory, FlagViewFactory>()
                .SingleInstance();

            container.RegisterController<CityPostcardsTabController>();
            container.RegisterController<CityPostcardsController>();

            // ExternallyOwned views are not disposed by the container; whoever resolves one has to
            // release it, and the same holds for every other ExternallyOwned registration in this
            // method.
            container.Register<ICityTitleView, CityTitleView>()
                .ExternallyOwned();

            // The collection items block covers data storage, card and puzzle templates, item
            // views and their providers, the tab controllers, and the description popup support.
            container.Register<ICollectionItemsDataRepository, CollectionItemsDataRepository>();
            container.Register<CollectionCardTemplateView>()
                .ExternallyOwned();
            container.Register<CollectionPuzzleTemplateView>()
                .ExternallyOwned();
            container.Register<ICollectionItemsViewFactory, CollectionItemsViewFactory>();
            container.Register<ICollectionItemsPathResolver, CollectionItemsPathResolver>();
            // The generic view provider for collection item views; custom daubers follow the same
            // IViewProvider pattern further down.
            container.Register<IViewProvider<ICollectionItemView>, CollectionItemsViewProvider>()
                .ExternallyOwned();
            container.Register<ICollectionItemView, CollectionItemView>()
                .ExternallyOwned();
            container.Register<ICollectionItemAmountView, CollectionItemAmountView>()
                .ExternallyOwned();
            container.RegisterController<CollectionItemsTabController>();
            container.RegisterController<CollectionCardsTabController>();
            container.Register<ICollectionItemsTabViewFactory, CollectionItemsTabViewFactory>();
            container.Register<IInventoryCollectionItemViewOptionsProvider, InventoryCollectionItemViewOptionsProvider>();
            container.RegisterController<CollectionsTableController>();
            container.RegisterController<CollectionItemsDescriptionController>();
            // Qualified with a partial namespace path because no using directive imports
            // CollectionPass.UseAnimation.
            container.RegisterController<CollectionPass.UseAnimation.UseCollectionPassController>();
            container.Register<IShowFriendCollectionItemCommand, ShowFriendCollectionItemCommand>();
            container.Register<ICollectionItemsDescriptionPathResolver, CollectionItemsDescriptionPathResolver>();
            // This models factory is ExternallyOwned like the views, so its disposal rests with
            // its users.
            container.Register<ICollectionItemsTableModelsFactory, CollectionItemsTableModelsFactory>()
                .ExternallyOwned();

            // CityTiersInformationController builds TierInformationController instances through
            // the controller factory, so both must be registered for the tier tabs to open.
            container.RegisterController<CityTiersInformationController>();
            container.RegisterController<TierInformationController>();
            container.RegisterController<TierRewardsController>();
            container.RegisterController<TierRewardsCompletionController>();
            // RegisterContentView is a separate registration style from Register with
            // ExternallyOwned; both appear side by side for views in this method.
            container.RegisterContentView<IRewardsCompletionView, RewardsCompletionView>();

            // Tournament tier completion gets its own controller and view pair alongside the city
            // tier completion pair above.
            container.RegisterController<TournamentTierRewardsCompletionController>();
            container.RegisterContentView<ITournamentRewardsCompletionView, TournamentRewardsCompletionView>();

            // Custom dauber tab controller, view and view provider, with the view types
            // ExternallyOwned.
            container.RegisterController<CustomDaubersTabController>();
            container.Register<ICustomDauberView, CustomDauberView>()
                .ExternallyOwned();
            container.Register<IViewProvider<ICustomDauberView>, CustomDaubersViewProvider>()
                .ExternallyOwned();

            // Avatar frame tab controller and its social network frame view.
            container.RegisterController<AvatarFramesTabController>();
            container.Register<ISocialNetworkAvatarFrameView, SocialNetworkAvatarFrameView>()
                .ExternallyOwned();

            // Achievement types are named through partial namespace paths, as no using directive
            // imports them; the user and friend sides each have a tab controller and a list
            // controller.
            container.RegisterController<Achievements.User.UserAchievementsTabController>();
            container.RegisterController<Achievements.User.UserAchievementsController>();
            container.Register<Achievements.IAchievementOpenCloseHandler, Achievements.AchievementOpenCloseHandler>();
            container.Register<Achievements.User.IUserAchievementViewModelFactory, Achievements.User.UserAchievementViewModelFactory>();
            container.RegisterController<Achievements.Friend.FriendAchievementsTabController>();
            container.RegisterController<Achievements.Friend.FriendAchievementsController>();

            // The in-game notification view is listed with the inventory content views.
            container.RegisterContentView<InGameNotifications.Views.IInGameNotificationView, InGameNotifications.Views.InGameNotificationView>();

            // Friend achievement views: tab, list and a per-item template.
            container.RegisterContentView<Achievements.Friend.Views.IFriendAchievementsTabView, Achievements.Friend.Views.FriendAchievementsTabView>();
            container.RegisterContentView<Achievements.Friend.Views.IFriendAchievementsView, Achievements.Friend.Views.FriendAchievementsView>();
            container.RegisterContentView<Achievements.Friend.Views.IFriendAchievementTemplateView, Achievements.Friend.Views.FriendAchievementTemplateView>();

            // User achievement views, mirroring the friend set with tab, list and template.
            container.RegisterContentView<Achievements.User.Views.IUserAchievementsTabView, Achievements.User.Views.UserAchievementsTabView>();
            container.RegisterContentView<Achievements.User.Views.IUserAchievementsView, Achievements.User.Views.UserAchievementsView>();
            container.RegisterContentView<Achievements.User.Views.IUserAchievementTemplateView, Achievements.User.Views.UserAchievementTemplateView>();

            container.RegisterContentView<IAvatarFramesTabView, AvatarFramesTabView>();
            container.RegisterContentView<IAvatarFrameTemplateView, AvatarFrameTemplateView>();

            container.RegisterContentView<ICityPostcardsTabView, CityPostcardsTabView>();
            container.RegisterContentView<ICityPostcardsView, CityPostcardsView>();
            container.RegisterContentView<ICityPostcardTemplateView, CityPostcardTemplateView>();

            // Description popup pieces, including the wait and gift tooltips and the shadow card
            // view, are ExternallyOwned.
            container.Register<ICollectionItemDescriptionTemplateView, CollectionItemDescriptionTemplateView>()
                .ExternallyOwned();
            container.Register<ICollectionItemsDescriptionPopup, CollectionItemsDescriptionPopup>()
                .ExternallyOwned();
            container.Register<IMustWaitTooltip, MustWaitTooltip>()
                .ExternallyOwned();
            container.Register<IShadowCardView, ShadowCardView>()
                .ExternallyOwned();
            container.Register<MoreGiftTooltip>()
                .ExternallyOwned();
            // Content views for the city level slider and the collection cards and custom dauber
            // tabs.
            container.RegisterContentView<ICityLevelSliderView, CityLevelSliderView>();
            container.RegisterContentView<ICollectionCardsTabView, CollectionCardsTabView>();
            container.RegisterContentView<ICustomDaubersTabView, CustomDaubersTabView>();
            container.RegisterContentView<ICustomDauberTemplateView, CustomDauberTemplateView>();

            // The inventory popup itself is ExternallyOwned, while the reward, tier and
            // achievement popups after it use RegisterContentView.
            container.Register<IInventoryPopup, InventoryPopup>()
                .ExternallyOwned();
            container.RegisterContentView<IAchievementEarnedPopup, AchievementEarnedPopup>();
            container.RegisterContentView<ICollectionCompletePopup, CollectionCompletePopup>();
            container.RegisterContentView<IBlitzyTreasureConvertDuplicatesPopup, BlitzyTreasureConvertDuplicatesPopup>();
            container.RegisterContentView<IBlitzyTreasureConvertDuplicatesAnimation, BlitzyTreasureConvertDuplicatesAnimation>();
            container.RegisterContentView<IRewardContainerView, RewardContainerView>();
            container.RegisterContentView<ICityTierPopup, CityTierPopup>();

            // Country selection views, plus SelectedView registered as a concrete type without an
            // interface.
            container.RegisterContentView<ICountriesView, CountriesView>();
            container.RegisterContentView<ISelectCountryPopup, SelectCountryPopup>();
            container.RegisterContentView<SelectedView>();
            // The user info tab view is ExternallyOwned, unlike the country views registered just
            // above it.
            container.Register<IUserInfoTabView, UserInfoTabView>()
                .ExternallyOwned();

            // One InventoryPathResolver is shared within each lifetime scope tagged
            // "Authenticated", and it also serves as an ICheckpointAssetsPathProvider.
            container.Register<IInventoryPathResolver, InventoryPathResolver>()
                .As<ICheckpointAssetsPathProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Analytics is a single instance, so every collection items screen reports through the
            // same object.
            container.Register<ICollectionItemsAnalytics, CollectionItemsAnalytics>()
                .SingleInstance();

            // Puzzle tier completion: controller, factory, popup path resolver, open command,
            // popup and narrative view.
            container.RegisterController<CompletePuzzleTierController>();
            container.Register<ICompletePuzzleTierFactory, CompletePuzzleTierFactory>();
            container.Register<ICompleteTierPopupPathResolver, CompleteTierPopupPathResolver>();
            container.Register<IOpenPuzzleTierPopupCommand, OpenPuzzleTierPopupCommand>();
            container.Register<ICompletePuzzleTierPopup, CompletePuzzleTierPopup>()
                .ExternallyOwned();
            container.Register<IPuzzleNarrativeView, PuzzleNarrativeView>()
                .ExternallyOwned();

            // Puzzle panel views and components are ExternallyOwned; the slider, counter and tab
            // views below use RegisterContentView.
            container.Register<ICollectionPuzzlePanel, CollectionPuzzlePanel>()
                .ExternallyOwned();
            container.Register<IPuzzlePanel, PuzzlePanel>()
                .ExternallyOwned();
            container.Register<IPuzzleComponent, PuzzleComponent>()
                .ExternallyOwned();
            container.Register<ICollectionPuzzleView, CollectionPuzzleView>()
                .ExternallyOwned();
            container.RegisterContentView<ICollectionPuzzleSliderView, CollectionPuzzleSliderView>();
            container.RegisterContentView<ICollectionPuzzleCounterView, CollectionPuzzleCounterView>();
            container.RegisterContentView<ICollectionPuzzleTabView, CollectionPuzzleTabView>();
            // Factory, path resolver and builder that assemble the collection puzzle panel, along
            // with the puzzle tab controller.
            container.Register<ICollectionPuzzlePanelViewsFactory, CollectionPuzzlePanelViewsFactory>();
            container.Register<ICollectionPanelPathResolver, CollectionPanelPathResolver>();
            container.Register<ICollectionPuzzlePanelBuilder, CollectionPuzzlePanelBuilder>();
            container.RegisterController<CollectionPuzzleTabController>();

            // The server API, the communication service and the data converter for collection
            // items, all registered with the default lifetime.
            container.Register<ICollectionItemsApi, CollectionItemsApi>();
            container.Register<ICollectionItemsCommunicationService, CollectionItemsCommunicationService>();
            container.Register<ICollectionItemsDataConverter, CollectionItemsDataConverter>();

            // The widget controller for collection puzzle tier rewards is the last registration.
            container.RegisterController<CollectionPuzzleTiersRewardWidgetController>();
        }

    }
}
