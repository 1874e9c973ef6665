/*
 * Registers the controllers, services, factories and view types of the facelift user interface,
 * world and islands with an Ioc ContainerBuilder, so they can later be resolved by type. Load is
 * the single entry point. It registers a few top-level HUD and map controllers itself and then
 * passes the same builder to three static helpers in turn. No state is kept between calls, and the
 * builder is the only thing they share. The registrations use three patterns: plain,
 * ExternallyOwned for views, popups and view components, and
 * InstancePerMatchingLifetimeScope("Authenticated") for shared holders, contexts and event
 * aggregators.
 */
using BB.App.Facelift.Hud;
using BB.App.Facelift.Map;
using BB.App.Facelift.World;
using BB.App.Facelift.World.Views;
using BB.App.Facelift.World.Ambient.Common;
using BB.App.Facelift.World.Ambient.Communication;
using BB.App.Facelift.World.Ambient.Views;
using BB.App.Facelift.World.Islands;
using BB.App.Facelift.World.Islands.Common;
using BB.Environment;
using BB.Features.Composition.Infra;
using BB.App.Facelift.World.Islands.Views;
using BB.App.Facelift.UserInterface;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Featured;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.App.Facelift.UserInterface.Featured.Badges.Views;
using BB.App.Facelift.UserInterface.HotAirBalloon;
using BB.App.Facelift.UserInterface.HotAirBalloon.RedDotNotification;
using BB.App.Facelift.UserInterface.HotAirBalloon.Views;
using BB.App.Facelift.UserInterface.Options;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.App.Facelift.UserInterface.SocialBubble;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.UserInterface.Views;
using BB.App.Facelift.UserInterface.Widgets;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Dice;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.MetaChallenge;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.PlayerTournament;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.ScratchCards;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Blast;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Coloring;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Craft;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.HiddenObjects;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.PickPack;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.PickCrab;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Pvp;
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures;
using BB.App.Facelift.UserInterface.Widgets.Decorations;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Common;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Views;
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef;
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.App.Facelift.UserInterface.Options.ViewsFactories;
using BB.App.Facelift.UserInterface.Widgets.Piggy;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.Facelift.UserInterface.Options;
using Ioc;

namespace BB.App.Facelift.Composition
{
    /// <summary>
    /// Composition module with no fields. All of its work happens in Load and the static helpers it
    /// calls, and each helper takes the builder as its only input.
    /// </summary>
    internal class FaceliftAppModule : ICompositionModule
    {
        /// <summary>
        /// Fills the given builder and returns nothing, so every registration lives only in the
        /// builder. Within this module each service type is registered once, so reordering the
        /// calls does not change which implementation a type maps to here.
        /// </summary>
        public void Load(Ioc.ContainerBuilder builder)
        {
            // The HUD controller is the only registration in this module chained with
            // WithCoreThreadEnvironment, set to Threads.Game. Every other controller here is
            // registered without an environment call.
            builder.RegisterController<FaceliftHudController>()
                .WithCoreThreadEnvironment(Threads.Game);
            builder.RegisterController<FaceliftMapPanelController>();
            builder.RegisterController<FaceliftMapPanelUserInterfaceController>();
            builder.RegisterController<FaceliftMapLobbyFlowController>();
            builder.RegisterController<TurnOffCoinsWidgetFeatureController>();

            // The helpers split the registrations by area and share nothing but the builder. Their
            // order only affects the order in which registrations are added.
            LoadUserInterface(builder);
            LoadWorld(builder);
            LoadIslands(builder);
        }

        /// <summary>
        /// Registers the on-screen interface: common widgets, meta feature and meta event widgets,
        /// featured boats, social bubble, hot air balloon, widget decorations, the chef widget and
        /// options. After those come the path resolvers, configurators, commands, factories, scoped
        /// holders and the view types.
        /// </summary>
        static void LoadUserInterface(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<UserInterfaceController>();
            builder.RegisterController<UserInterfaceWidgetsController>();

            #region Widgets common

            // Common widget controllers. The credits, coins, power-ups and boosts balance
            // controllers each have a configurator interface of the same name registered further
            // down, and the user profile widget has a component configurator.
            builder.RegisterController<UserProfileWidgetController>();
            builder.RegisterController<CreditsBalanceWidgetController>();
            builder.RegisterController<CoinsBalanceWidgetController>();
            builder.RegisterController<PowerUpsBalanceWidgetController>();
            builder.RegisterController<BoostsBalanceWidgetController>();
            builder.RegisterController<OptionsWidgetController>();
            builder.RegisterController<FaceliftPiggyWidgetController>();
            builder.RegisterController<FaceliftPiggyWidgetTooltipController>();
            builder.RegisterController<DailyBonusWidgetController>();
            builder.RegisterController<GiftCenterWidgetController>();
            builder.RegisterController<FriendsWidgetController>();
            builder.RegisterController<TeamsWidgetController>();
            builder.RegisterController<QuestsWidgetController>();

            #endregion

            #region Widgets - Meta features

            // The meta feature and meta events lobby widget controllers. Their controller
            // factories, context provider, data providers holder and view factory are registered
            // further down in this method.
            builder.RegisterController<MetaFeatureLobbyWidgetController>();
            builder.RegisterController<MetaEventsLobbyWidgetController>();

            #region Events

            // Each meta event type has its own icon controller registration. A new type's
            // controller needs its own line here, and its namespace among the using directives
            // unless it is written fully qualified.
            builder.RegisterController<DiceMetaEventsIconController>();
            builder.RegisterController<MetaChallengeEventsIconController>();
            builder.RegisterController<PlayerTournamentMetaEventsIconController>();
            builder.RegisterController<ScratchCardsMetaEventsIconController>();
            builder.RegisterController<BlastMetaEventsIconController>();
            
            builder.RegisterController<ColoringMetaEventsIconController>();

            builder.RegisterController<CraftMetaEventsIconController>();

            builder.RegisterController<HiddenObjectsMetaEventsIconController>();
            builder.RegisterController<PickPackMetaEventsIconController>();
            builder.RegisterController<PickCrabMetaEventsIconController>();
            builder.RegisterController<PvpMetaEventsIconController>();

            #endregion

            #endregion

            #region Featured

            // Featured controllers. Registered with them later in this method are the boat
            // component configurator, the badge view factory, the configuration model factory, and
            // the IFeaturedBoatsView and IClosingBadgeView views.
            builder.RegisterController<FeaturedController>();

            builder.RegisterController<FeaturedBoatsController>();
            builder.RegisterController<FeaturedBoatsSailController>();
            builder.RegisterController<FeaturedDeckController>();

            #endregion

            #region Social Bubble

            builder.RegisterController<SocialBubbleController>();
            builder.RegisterController<SocialBubbleFloatController>();
            
            #endregion Social Bubble

            #region HAB

            builder.RegisterController<HotAirBalloonController>();
            builder.RegisterController<HotAirBalloonContentController>();

            #endregion HAB

            #region Widget decorations

            // The decorations region keeps its controller, view factory, path resolver and view
            // together. Only the view is ExternallyOwned, while the factory and resolver take the
            // default lifetime.
            builder.RegisterController<WidgetDecorationsController>();
            builder.Register<IWidgetDecorationsViewFactory, WidgetDecorationsViewFactory>();
            builder.Register<IWidgetDecorationsFaceliftPathResolver, WidgetDecorationsFaceliftPathResolver>();
            builder.Register<IWidgetDecorationsView, WidgetDecorationsView>()
                .ExternallyOwned();

            #endregion Widget decorations - end

            #region Widget - Chefs

            // The chef widget's view and its four component interfaces are all ExternallyOwned,
            // like the other views in this module. Its view factory is registered plainly.
            builder.RegisterController<ChefLobbyWidgetController>();
            builder.Register<IChefLobbyWidgetViewFactory, ChefLobbyWidgetViewFactory>();
            builder.Register<IChefWidgetBadgesComponent, ChefWidgetBadgesComponent>().ExternallyOwned();
            builder.Register<IChefWidgetAdditionalItemComponent, ChefWidgetAdditionalItemComponent>().ExternallyOwned();
            builder.Register<IChefWidgetGardenIndicatorComponent, ChefWidgetGardenIndicatorComponent>().ExternallyOwned();
            builder.Register<IChefWidgetMissionIndicatorComponent, ChefWidgetMissionIndicatorComponent>().ExternallyOwned();
            builder.Register<IChefLobbyWidgetView, ChefLobbyWidgetView>().ExternallyOwned();

            #endregion

            #region Options

            // Options controllers for the options panel and one per button and popup. The open
            // commands, options assets path resolver, options view factory, options context and
            // options event aggregator are registered after this region.
            builder.RegisterController<OptionsController>();
            builder.RegisterController<GiftCenterButtonController>();
            builder.RegisterController<SocialConnectButtonController>();
            builder.RegisterController<FollowUsButtonController>();
            builder.RegisterController<AboutButtonController>();
            builder.RegisterController<SupportButtonController>();
            builder.RegisterController<SettingsButtonController>();
            builder.RegisterController<SettingsPopupController>();
            builder.RegisterController<FaceliftLoginModePopupController>();
            builder.RegisterController<SlotsArenaButtonController>();
            builder.RegisterController<OneRewardButtonController>();
            builder.RegisterController<FaceliftCommunityPopupController>();

            #endregion Options - end

            // The path resolvers and widget configurators get plain registrations with no lifetime
            // call, so they take the builder's default lifetime.
            builder.Register<IUserInterfaceAssetsPathResolver, UserInterfaceAssetsPathResolver>();
            builder.Register<IOptionsAssetsPathResolver, OptionsAssetsPathResolver>();
            builder.Register<IFeaturedBoatComponentConfigurator, FeaturedBoatComponentConfigurator>();
            builder.Register<IUserProfileWidgetComponentConfigurator, UserProfileWidgetComponentConfigurator>();
            builder.Register<ICreditsBalanceWidgetConfigurator, CreditsBalanceWidgetConfigurator>();
            builder.Register<ICoinsBalanceWidgetConfigurator, CoinsBalanceWidgetConfigurator>();
            builder.Register<IPowerUpsBalanceWidgetConfigurator, PowerUpsBalanceWidgetConfigurator>();
            builder.Register<IBoostsBalanceWidgetConfigurator, BoostsBalanceWidgetConfigurator>();

            // Scoped with InstancePerMatchingLifetimeScope under the tag "Authenticated". The same
            // literal tag string appears on every shared registration in this module, and the
            // strings must match exactly for these registrations to share one scope.
            builder.Register<IUserInterfaceLayoutManager, UserInterfaceLayoutManager>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IHotAirBalloonRedDotNotification, HotAirBalloonRedDotNotification>();

            // The impression repository is scoped to "Authenticated", but the red dot notification
            // above it is not. Only the repository is configured to be shared within that scope.
            builder.Register<IHotAirBalloonNotificationImpressionRepository, HotAirBalloonNotificationImpressionRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IOpenOptionsCommand, OpenOptionsCommand>();
            builder.Register<IInitializeSocialBubbleCommand, InitializeSocialBubbleCommand>();
            builder.Register<IOpenSocialConnectCommand, OpenSocialConnectCommand>();
            builder.Register<IFaceliftOpenAboutPopupCommand, FaceliftOpenAboutPopupCommand>();
            builder.Register<IFaceliftOpenCommunityPopupCommand, FaceliftOpenCommunityPopupCommand>();
            builder.Register<IFaceliftNotificationSettingsLauncher, FaceliftNotificationSettingsLauncher>();

            // The context provider here and the data providers holder below are the scoped parts
            // of the meta widget setup. The widgets manager, both controller factories and the
            // event widget view factory take the default lifetime.
            builder.Register<IMetaFeatureLobbyWidgetContextProvider, MetaFeatureLobbyWidgetContextProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IMetaFeatureLobbyWidgetsManager, MetaFeatureLobbyWidgetsManager>();
            builder.Register<IMetaFeatureLobbyWidgetControllerFactory, MetaFeatureLobbyWidgetControllerFactory>();

            builder.Register<IMetaEventsLobbyWidgetDataProvidersHolder, MetaEventsLobbyWidgetDataProvidersHolder>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IMetaEventsLobbyWidgetControllerFactory, MetaEventsLobbyWidgetControllerFactory>();
            builder.Register<IMetaEventWidgetViewFactory, MetaEventWidgetViewFactory>();

            builder.Register<IUserInterfaceViewFactory, UserInterfaceViewFactory>();

            builder.Register<IFeaturedBoatBadgeViewFactory, FeaturedBoatBadgeViewFactory>();

            builder.Register<IOptionsViewFactory, OptionsViewFactory>();

            builder.Register<IFaceliftCommunityPopupViewsFactory, FaceliftCommunityPopupViewsFactory>();
            builder.Register<IFaceliftPiggyViewsFactory, FaceliftPiggyViewsFactory>();

            builder.Register<IFeaturedConfigurationModelFactory, FeaturedConfigurationModelFactory>();

            // Registered by its concrete class rather than an interface, so consumers ask for
            // FaceliftOptionsEventsAggregator itself. Like the options context below it, it is
            // scoped to "Authenticated".
            builder.Register<FaceliftOptionsEventsAggregator>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IFaceliftOptionsContext, FaceliftOptionsContext>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            #region View

            // ExternallyOwned, like every other view and popup in this region, unlike the
            // factories registered above.
            builder.Register<IUserInterfaceWidgetsView, UserInterfaceWidgetsView>()
                .ExternallyOwned();

            builder.Register<IFeaturedBoatsView, FeaturedBoatsView>()
                .ExternallyOwned();
            builder.Register<IClosingBadgeView, ClosingBadgeView>()
                .ExternallyOwned();

            builder.Register<ISocialBubbleView, SocialBubbleView>()
                .ExternallyOwned();

            builder.Register<IOptionsView, OptionsView>()
                .ExternallyOwned();

            builder.Register<ISocialConnectPopup, SocialConnectPopup>()
                .ExternallyOwned();
            builder.Register<IHotAirBalloonView, HotAirBalloonView>()
                .ExternallyOwned();

            builder.Register<IMetaEventWidgetView, MetaEventWidgetView>()
                .ExternallyOwned();

            // The craft event has its own widget view interface in addition to the generic
            // IMetaEventWidgetView registered just above.
            builder.Register<ICraftMetaEventWidgetView, CraftMetaEventWidgetView>()
                .ExternallyOwned();
            
            builder.Register<ISettingsPopup, SettingsPopup>()
                .ExternallyOwned();
            
            builder.Register<IFaceliftAboutPopup, FaceliftAboutPopup>()
                .ExternallyOwned();

            builder.Register<IFaceliftCommunityPopupView, FaceliftCommunityPopupView>()
                .ExternallyOwned();

            builder.Register<IFaceliftCommunityPopupItemView, FaceliftCommunityPopupItemView>()
                .ExternallyOwned();
            #endregion View - end
        }

        /// <summary>
        /// Registers the world controller, its initial assets loader and view factory. It also
        /// registers a WorldEventAggregator that, like the other event aggregators in this module,
        /// is registered by concrete type and scoped to "Authenticated".
        /// </summary>
        static void LoadWorld(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<WorldController>();

            builder.Register<WorldEventAggregator>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IWorldInitialAssetsLoader, WorldInitialAssetsLoader>();
            builder.Register<IWorldViewFactory, WorldViewFactory>();
        }

        /// <summary>
        /// Registers the island, background, anchor and ambient animation controllers, the ambient
        /// animation services and factories, and the island view types. The offset holder and the
        /// ambient event aggregator are the only registrations in this method scoped to
        /// "Authenticated".
        /// </summary>
        static void LoadIslands(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<IslandsViewController>();
            builder.RegisterController<IslandsBackgroundController>();
            builder.RegisterController<IslandController>();
            builder.RegisterController<IslandAnchorsController>();
            builder.RegisterController<IslandsAmbientAnimationsController>();
            // One registration exposes IslandOffsetHolder both as IIslandOffsetHolder and, through
            // the As call, as IAuthScopeInitializer. Because the scope setting applies to the
            // whole registration, both types resolve to the same instance within one
            // "Authenticated" scope. Without the As call it would be reachable only as
            // IIslandOffsetHolder.
            builder.Register<IIslandOffsetHolder, IslandOffsetHolder>()
                .As<IAuthScopeInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IIslandsAnimationBuilder, IslandsAnimationBuilder>();
            builder.Register<IAmbientAnimationsCommunicationService, AmbientAnimationsCommunicationService>();
            builder.Register<IAmbientAnimationsDataProcessor, AmbientAnimationsDataProcessor>();
            builder.Register<IAmbientAnimationPathProvider, AmbientAnimationPathProvider>();
            builder.Register<IAmbientAnimationsViewFactory, AmbientAnimationsViewFactory>();
            // The ambient animation view is the only ExternallyOwned registration among the
            // ambient animation types. The random source, path provider, data processor,
            // communication service and view factory use the default lifetime.
            builder.Register<IAmbientAnimationView, AmbientAnimationView>().ExternallyOwned();
            builder.Register<IAmbientAnimationRandom, AmbientAnimationRandom>();
            builder.Register<AmbientAnimationsEventAggregator>().InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IIslandViewConfigurator, IslandViewConfigurator>();

            builder.Register<IIslandsViewFactory, IslandsViewFactory>();
            // The island views follow the same ExternallyOwned pattern as the interface views,
            // while IIslandsViewFactory above them is registered plainly.
            builder.Register<IIslandView, IslandView>()
                .ExternallyOwned();
            builder.Register<IIslandsLoadingFogView, IslandsLoadingFogView>()
                .ExternallyOwned();
            builder.Register<IIslandMilestoneView, IslandMilestoneView>()
                .ExternallyOwned();
            builder.Register<IIslandAnchorsView, IslandAnchorsView>()
                .ExternallyOwned();
            builder.Register<IIslandBackgroundView, IslandBackgroundView>()
                .ExternallyOwned();
        }
    }
}
