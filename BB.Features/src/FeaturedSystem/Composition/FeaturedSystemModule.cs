/*
 * Registers the featured-system services with the dependency container and resolves nothing
 * itself, so it only shapes what the container builds later. Registrations with shared state are
 * tied to the lifetime scope named Authenticated, so they live only as long as that scope. The
 * fetcher and its settings use a per-lifetime-scope rule, the event aggregator is a single
 * instance, and a few components are marked externally owned. Registrations without a lifetime
 * call use the container's default. Several interfaces get many implementations (component
 * factories, binders, action handlers, client method handlers, icon resolvers), and nested modules
 * are loaded into the same builder at the end.
 */
using BB.Assets.Download;

using BB.Environment;

using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.Communication;
using BB.Features.Communication.Features;
using BB.Features.Composition.Infra;
using BB.Features.Credits.CreditsToCoinsConverter.Composition;
using BB.Features.Events;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Communication;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler;
using BB.Features.FeaturedSystem.AlertSpot;
using BB.Features.FeaturedSystem.AlertSpot.Composition;
using BB.Features.FeaturedSystem.AlertSpot.Views;
using BB.Features.FeaturedSystem.Analytics;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.FeaturedSystem.Modules;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.FeaturedSystem.Preloading;
using BB.Features.FeaturedSystem.Preloading.Commands;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Preloading.Models.Factory;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Utils;
using Ioc;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Composition
{
    /// <summary>
    /// Composition module that only adds registrations to the builder it is given and keeps no
    /// state of its own.
    /// </summary>
    public class FeaturedSystemModule : ICompositionModule
    {
        /// <summary>
        /// Runs straight through with no branching. Registration order matters only where one
        /// interface has several implementations, or where a nested module registers something
        /// already registered here.
        /// </summary>
        public void Load(ContainerBuilder container)
        {
            container.Register<IFeaturedViewFacade, FeaturedViewFacade>();

            // The repository is exposed under every interface it implements, not under its
            // concrete type, with one instance per authenticated scope. Every consumer in that
            // scope therefore shares the same repository state.
            container.Register<FeaturedSystemRepository>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            // One collector instance per authenticated scope serves both interfaces, so
            // diagnostics read through the request-collector interface see the same data as the
            // featured-system collector interface. The game-thread environment setting applies to
            // this registration.
            container.Register<FeaturedSystemCollector>()
                .As<IFeaturedSystemCollector>()
                .As<IRequestDataCollectorWithDiagnostics<FeatureDto>>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated)
                .WithThreadEnvironment(Threads.Game);

            container.Register<IFeaturedSystemUriResolver, FeaturedSystemUriResolver>();

            container.Register<IFeaturedSystemQuery, FeaturedSystemQuery>();

            // Two loaders share IFeaturedViewLoader. Reordering or removing either one changes
            // what consumers of that interface receive.
            container.Register<IFeaturedViewLoader, RemoteFeaturedViewLoader>();
            container.Register<IFeaturedViewLoader, FeaturedViewLoader>();
            container.Register<IFeaturedViewProvider, FeaturedViewProvider>();
            container.Register<IPreloadFeaturedViewCommand, PreloadFeaturedViewCommand>();
            container.Register<ICreatePreloadedFeaturedViewCommand, CreatePreloadedFeaturedViewCommand>();

            container.Register<IFeatureFactory, FeatureFactory>();

            container.Register<IFeatureComponentsFactory, FeatureComponentsFactory>();
            // Each IComponentFactory below is one more implementation under the same interface. A
            // new component kind gets its factory by adding another line of this form.
            container.Register<IComponentFactory, AlertSpotComponentFactory>();
            container.Register<IComponentFactory, ComplexComponentFactory>()
                .WithResolveNamedParameter(typeof(IRemoteResourceLoader), RemoteLoaders.SafeRemoteResourceLoader);
            container.Register<IComponentFactory, GameConfigComponentFactory>();
            container.Register<IComponentFactory, DeepLinkComponentFactory>();

            container.Register<IComponentsBinder, ComponentsBinder>();
            container.Register<IPreloadedComponentsBinder, PreloadedComponentsBinder>();
            container.Register<IFeatureComponentsBindingFacade, FeatureComponentsBindingFacade>();

            container.Register<IFeatureActionHandler, FeatureActionHandler>();
            // Binders mirror the factories above: alert spot and complex components get real
            // binders, and the GameConfig type gets its entry next.
            container.Register<IComponentBinder, AlertSpotComponentBinder>();
            container.Register<IComponentBinder, ComplexComponentBinder>();
            // A single prebuilt NullComponentBinder, constructed for ComponentType.GameConfig, is
            // registered as an IComponentBinder. GameConfig components, which have
            // GameConfigComponentFactory above, therefore also have a binder entry. Because it is
            // an instance registration, every resolve shares this one object.
            container.RegisterInstance(new NullComponentBinder(Components.Model.ComponentType.GameConfig)).As<IComponentBinder>();

            container.Register<IFeaturedSystemPreloadingSettings, FeaturedSystemPreloadingSettings>();
            container.Register<IPreloadComponentFactory, PreloadComponentFactory>();
            container.Register<IFeatureComponentPreloader, EmptyComponentPreloader>();
            container.Register<IComplexComponentPreloader, ComplexComponentPreloader>();
            container.Register<IPreloadFeaturedSystemViewCommand, PreloadFeaturedSystemViewCommand>();
            container.Register<ICreatePreloadedFeaturedSystemViewCommand, CreatePreloadedFeaturedSystemViewCommand>();

            container.Register<IFeaturesApi, FeaturesApi>();

            container.Register<IRequestableFeaturesTriggeringSystem, RequestableFeaturesTriggeringSystem>();
            // The triggering system, view factory, view decorator and view context are each shared
            // per authenticated scope. Code that triggers features and code that builds their
            // views therefore work on the same objects within that scope.
            container.Register<IFeaturedTriggeringSystem, FeaturedTriggeringSystem>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IFeatureSystemViewFactory, FeatureSystemViewFactory>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IFeaturedSystemViewDecorator, FeaturedSystemViewDecorator>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            container.Register<IFeaturedSystemViewContext, FeaturedSystemViewContext>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            // The feature processor and its deep link, popup and workflow processors are each one
            // instance per authenticated scope.
            container.Register<IFeatureProcessor, FeatureProcessor>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IFeatureDeepLinkProcessor, FeatureDeepLinkProcessor>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IFeaturePopupProcessor, FeaturePopupProcessor>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IFeatureWorkflowProcessor, FeatureWorkflowProcessor>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            // InstancePerLifetimeScope is not tied to the Authenticated tag. Any lifetime scope
            // that resolves the fetcher or its settings gets its own instance, including scopes
            // outside authentication.
            container.Register<IFeaturesFetcher, FeaturesFetcher>()
                .InstancePerLifetimeScope();
            container.Register<IFeaturesFetchingSettings, FeaturesFetchingSettings>()
                .InstancePerLifetimeScope();
            container.Register<IFeaturedSystemSettings, FeaturedSystemSettings>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            // The context is registered by concrete type only, so consumers must depend on
            // StandaloneFeatureContext itself.
            container.Register<StandaloneFeatureContext>();
            container.RegisterController<StandaloneFeatureController>();
            container.Register<IHandleStandaloneFeatureCommand, HandleStandaloneFeatureCommand>();

            container.Register<IFeaturedSystemWorkflowManager, FeaturedSystemWorkflowManager>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            // Every IComponentActionHandler here is one more implementation under a single
            // interface. Adding a new action type means adding a line to this group.
            container.Register<IComponentActionHandler, ApiCallActionHandler>();
            container.Register<IComponentActionHandler, ExternalLinkActionHandler>();
            container.Register<IComponentActionHandler, CloseActionHandler>();
            container.Register<IComponentActionHandler, GameLinkActionHandler>();
            container.Register<IComponentActionHandler, RewardActionHandler>();
            container.Register<IComponentActionHandler, InstantRewardActionHandler>();
            container.Register<IComponentActionHandler, LinkActionHandler>();
            container.Register<IComponentActionHandler, OverlappedLinkActionHandler>();
            container.Register<IComponentActionHandler, ClientMethodActionHandler>();
            container.Register<ILinkActionProcessor, LinkActionProcessor>();

            container.Register<IOpenPopupHandler, OpenPopupHandler>();
            container.Register<IAlbumNavigationHandler, AlbumNavigationHandler>();
            container.Register<IPlayerTournamentNavigationHandler, PlayerTournamentNavigationHandler>();
            container.Register<IPvpNavigationHandler, PvpNavigationHandler>();
            container.Register<IRateUsNavigationHandler, RateUsNavigationHandler>();
            container.Register<IContactUsNavigationHandler, ContactUsNavigationHandler>();
            // DynamicCityUpdateProcessor is registered under ICheckUpdatesResponseProcessor, not
            // under a navigation interface like its neighbours.
            container.Register<ICheckUpdatesResponseProcessor, DynamicCityUpdateProcessor>();
            container.Register<IPiggyNavigationHandler, PiggyNavigationHandler>();
            container.Register<IMapMilestoneNavigationHandler, MapMilestoneNavigationHandler>();
            container.Register<IEditProfileNavigationHandler, EditProfileNavigationHandler>();
            container.Register<IInventoryActionHandler, InventoryActionHandler>();
            container.Register<IFriendsProfileNavigationHandler, FriendsProfileNavigationHandler>();
            container.Register<ISyncFbFriendsNavigationHandler, SyncFbFriendsNavigationHandler>();

            container.Register<IGameConfigConverter, JsonGameConfigConverter>();
            // Game configs are shared per authenticated scope, while the converter and entity
            // factory around them use the default lifetime.
            container.Register<IFeaturedSystemGameConfigs, FeaturedSystemGameConfigs>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IGameConfigEntityFactory, GameConfigEntityFactory>();
            // Open generic registrations let any closed GameConfigEntity<T> or
            // GameConfigEntityList<T> be resolved without a per-type line. Both carry the
            // game-thread environment setting.
            container.RegisterGeneric(typeof(GameConfigEntity<>)).WithThreadEnvironment(Threads.Game);
            container.RegisterGeneric(typeof(GameConfigEntityList<>)).WithThreadEnvironment(Threads.Game);

            container.Register<IFeatureControllerProvider, FeatureControllerProvider>();
            // Three feature controller kinds are registered here, alongside
            // FeatureControllerProvider.
            container.RegisterController<GenericFeatureController>();
            container.RegisterController<FullScreenFeatureController>();
            container.RegisterController<GenericMovableFeatureController>();

            // Alert spot impressions, the alert spot manager and its locker are all per
            // authenticated scope, so impression data and lock state are shared by that scope's
            // alert spot code.
            container.Register<IAlertSpotImpressionRepository, AlertSpotImpressionRepository>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.RegisterController<AlertSpotController>();
            container.Register<IAlertSpotManager, AlertSpotManager>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            // The locker is keyed with the literal string "AlerSpotLocker", spelled as it stands.
            // A consumer must resolve ILocker with exactly this key to get this instance.
            container.Register<ILocker, AlerSpotLocker>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated)
                .Keyed("AlerSpotLocker");

            container.Register<FeatureSystemAssetsMapping>();

            // Two icon resolvers share IItemComponentIconResolver, a base one and one for power-up
            // items.
            container.Register<IItemComponentIconResolver, BaseItemComponentIconResolver>();
            container.Register<IItemComponentIconResolver, PowerUpItemComponentIconResolver>();

            // Each IClientMethodHandler below is one more implementation under the same interface.
            // A new client method is supported by registering one more handler in this list.
            container.Register<IClientMethodHandler, SocialNetworkEventsClientMethodHandler>();
            container.Register<IClientMethodHandler, BingoEventsClientMethodHandler>();
            container.Register<IClientMethodHandler, GiftCenterActionHandler>();
            container.Register<IClientMethodHandler, CheckQuestUpdatesActionHandler>();
            container.Register<IClientMethodHandler, OneRewardActionHandler>();
            container.Register<IClientMethodHandler, OpenDailyBonusMethodHandler>();
            container.Register<IClientMethodHandler, DailyBonusTutorialMethodHandler>();
            container.Register<IClientMethodHandler, OpenMetaChallengeMethodHandler>();
            container.Register<IClientMethodHandler, OpenSystemApplicationSettingsMethodHandler>();
            container.Register<IClientMethodHandler, GiftCenterWithGrantingActionHandler>();
            container.Register<IClientMethodHandler, ShowSystemRateUsPopupActionHandler>();
            container.Register<IClientMethodHandler, OpenSystemUpdateSettingsMethodHandler>();
            container.Register<IClientMethodHandler, OpenSyncAllFbFriendsPopupClientMethodHandler>();
            container.Register<IClientMethodHandler, OpenSyncFbFriendsPopupClientMethodHandler>();
            container.Register<IClientMethodHandler, OpenConnectPopupMethodHandler>();
            container.Register<IClientMethodHandler, SlotsNewLocationPopupActionHandler>();

            // Content views are registered through RegisterContentView instead of plain Register,
            // pairing each view interface with its view class.
            container.RegisterContentView<IAlertSpotView, AlertSpotView>();
            container.RegisterContentView<IFrameFeaturedPopup, FrameFeaturedPopup>();
            container.RegisterContentView<IFullScreenFeaturedPopup, FullScreenFeaturedPopup>();
            
            // ExternallyOwned means the container does not dispose these components. Whoever
            // creates or holds them is responsible for their cleanup.
            container.Register<IFeaturedCloseButtonTimerComponent, FeaturedCloseButtonTimerComponent>()
                .ExternallyOwned();
            container.Register<IFeaturedClosePopupComponent, FeaturedClosePopupComponent>()
                .ExternallyOwned();

            container.Register<IVideoPlayerInstrumentation, VideoPlayerInstrumentation>();
            // One factory instance per authenticated scope is exposed under both the factory and
            // the register interface. Instrumentation registered through one interface is visible
            // through the other in the same scope.
            container.Register<VideoPlayerInstrumentationFactory>()
                .As<IVideoPlayerInstrumentationFactory>().As<IVideoPlayerInstrumentationRegister>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            container.Register<IShowOutOfCoinsCommand, ShowOutOfCoinsCommand>();

            container.Register<IFeaturedSystemExpirer, FeaturedSystemExpirer>();
            container.Register<ICheckFeaturesExpirationCommand, CheckFeaturesExpirationCommand>();
            // SingleInstance gives one aggregator for the whole container. It outlives each
            // authenticated scope, so anything it holds persists across them.
            container.Register<FeaturedSystemEventAggregator>().SingleInstance();
            // The expiration observer is externally owned like the popup components above, so the
            // container leaves its disposal to its owner.
            container.Register<IFeatureExpirationObserver, FeatureExpirationObserver>()
                .ExternallyOwned();

            container.Register<IFullScreenPopupValidator, FullScreenPopupValidator>();
            container.Register<IFeatureBindingErrorHandler, FeatureBindingErrorHandler>();
            container.Register<IRenderingModelBindingErrorHandler, RenderingModelBindingErrorHandler>();

            container.Register<IActionsBinder, ActionsBinder>();
            container.Register<ICreateFeaturedSystemViewCommand, CreateFeaturedSystemViewCommand>();

            container.Register<ITriggerFeatureWithSocialLoginCommand, TriggerFeatureWithSocialLoginCommand>();
            container.Register<IFeaturedSystemSocialLoginHandler, FeaturedSystemSocialLoginHandler>();

            container.Register<IComponentActionsFactory, ComponentActionsFactory>();

            // Every module in the FeaturedSystemModules list is loaded into this same builder
            // here. Registrations they make come after everything above for any shared interface.
            new FeaturedSystemModules().Modules.ForEach(m => m.Load(container));

            // The messaging receiver is registered under IAuthScopeInitializer, one instance per
            // authenticated scope, not under its own type.
            container.Register<IAuthScopeInitializer, MessagingFeaturesReceiver>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            // Credits-to-coins conversion registrations are loaded into the same builder at this
            // point.
            new CreditsConverterModule().Load(container);

            container.Register<IFeaturedSystemPaymentEventHandler, FeaturedSystemPaymentEventHandler>();
            // The feature preloader and its components and actions preloaders use the default
            // lifetime. The diagnostic settings after them are shared per authenticated scope.
            container.Register<IFeaturePreloader, FeaturePreloader>();
            container.Register<IFeatureComponentsPreloader, FeatureComponentsPreloader>();
            container.Register<IFeatureActionsPreloader, FeatureActionsPreloader>();
            container.Register<IFeaturedSystemDiagnosticAnalytics, FeaturedSystemDiagnosticAnalytics>();
            container.Register<IFeaturedSystemDiagnosticSettings, FeaturedSystemDiagnosticSettings>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            container.Register<IProcessInstantRewardApi, ProcessInstantRewardApi>();

            // Alert spot and game link modules are loaded last, after all of this module's own
            // registrations.
            new AlertSpotModule().Load(container);
            new GameLinksModule().Load(container);
        }
    }
}
