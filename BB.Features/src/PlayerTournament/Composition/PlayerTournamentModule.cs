/*
 * Registers the player tournament feature's services, commands, controllers and views with the IoC
 * container whenever Load is called on a ContainerBuilder. Many services are tied to the
 * "Authenticated" lifetime scope, so consumers within one such scope share an instance; the rest
 * use the container's default lifetime. Controllers and content views go through two small helpers
 * that hand off to the ContainerExtensions methods. Load only records registrations: the countdown
 * delegate and every constructor run later, when something is resolved.
 */
using BB.Features.Bonuses.Processing;
using BB.Features.Composition.Infra;
using BB.Features.GameFeature;
using BB.Features.Infra;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.BundleGenerators;
using BB.Features.PlayerTournament.Commands;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.Countdown;
using BB.Features.PlayerTournament.Common.Factories;
using BB.Features.PlayerTournament.Common.ResourceLoader;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.RewardGlyphText;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Features.PlayerTournament.Communication;
using BB.Features.PlayerTournament.Communication.Services;
using BB.Features.PlayerTournament.Controllers;
using BB.Features.PlayerTournament.Icon;
using BB.Features.PlayerTournament.Popups.Paytable;
using BB.Features.PlayerTournament.Popups.Paytable.Controllers;
using BB.Features.PlayerTournament.Popups.Paytable.Views;
using BB.Features.PlayerTournament.RoundMetrics;
using BB.Features.PlayerTournament.Settings;
using BB.Features.PlayerTournament.Tabs.Balance;
using BB.Features.PlayerTournament.Tabs.Balance.Views;
using BB.Features.PlayerTournament.Tabs.NonWinner;
using BB.Features.PlayerTournament.Tabs.NonWinner.Views;
using BB.Features.PlayerTournament.Tabs.Participants;
using BB.Features.PlayerTournament.Tabs.Participants.Views;
using BB.Features.PlayerTournament.Tabs.Won;
using BB.Features.PlayerTournament.Tabs.Won.Views;
using BB.Features.PlayerTournament.Utils;
using BB.Features.PlayerTournament.Views;
using BB.Features.Postcard.Badges;
using BB.Features.Resources.Remote.BundleGenerators;
using BB.Features.Utils;
using Ioc;
using Monosyne;
using static BB.Features.Composition.Infra.ContainerExtensions;


namespace BB.Features.PlayerTournament.Composition
{
    /// <summary>
    /// Has no fields, so calling Load on two builders gives each one the same set of registrations.
    /// </summary>
    internal class PlayerTournamentModule : ICompositionModule
    {
        /// <summary>
        /// Registrations keyed to "Authenticated" give one instance per matching lifetime scope.
        /// Types registered without a lifetime setting use the container's default.
        /// </summary>
        public void Load( ContainerBuilder container)
        {
            // The countdown is keyed "PlayerTournamentModule" so that the updater below resolves
            // this instance and not another ICountdown. It is driven by the "FramePulse" pulse,
            // with 1000 passed as its interval.
            container.RegisterDelegate<ICountdown>( resolver => new Countdown( resolver.ResolveKeyed< IFramePulse >( "FramePulse"), 1000  )).Keyed("PlayerTournamentModule").
                    InstancePerMatchingLifetimeScope( "Authenticated" );
            // The named parameter binds the updater's ICountdown to the keyed countdown above.
            // Changing either key alone breaks that binding.
            container
                    .Register<ITournamentCountdownUpdater , TournamentCountdownUpdater >().WithResolveNamedParameter( typeof(ICountdown) , "PlayerTournamentModule")
                    .InstancePerMatchingLifetimeScope( "Authenticated" );
            // The facade is registered under all of its interfaces, so each one resolves to the
            // same instance within an authenticated scope.
            container.Register<TournamentFacade >().AsImplementedInterfaces().InstancePerMatchingLifetimeScope( "Authenticated" );
            // Scoped per authenticated lifetime, unlike the frontend API on the next line, which
            // sets no lifetime.
            container.Register<ITournamentApi, TournamentApi >().InstancePerMatchingLifetimeScope( "Authenticated" );
            // TournamentFrontendApi keeps nothing but its request conveyor, and it builds every
            // address from the run id it is given. So it holds no per-run state, whatever lifetime
            // the container's default gives it.
            container.Register<ITournamentFrontendApi, TournamentFrontendApi>();
            container.Register< ITournamentCommunicationService , TournamentCommunicationService >( );
            // One glyph view provider per authenticated scope, shared by everything resolved
            // within that scope.
            container.Register<ITournamentRewardGlyphViewProvider , TournamentRewardGlyphViewProvider >()
                .InstancePerMatchingLifetimeScope( "Authenticated" );
            // Exposed only under the shared remote-resource bundle rule interface, not under any
            // tournament-specific interface.
            container.Register<IRemoteResourceBundleGeneratorRule , PlayerTournamentRemoteResourceBundleGeneratorRule >();
            container.Register<ITournamentResourceLoader , TournamentResourceLoader>();
            container.Register<ITournamentResourcePathResolver , TournamentResourcePathResolver >();
            container.Register<ITournamentRewardViewFactory, TournamentRewardViewFactory>();
            container.Register<ITournamentViewFactory , TournamentViewFactory >();
            // The two open commands set no lifetime, so they follow the container's default.
            container.Register<IOpenTournamentCommand , OpenTournamentCommand >();
            container.Register<IOpenBecameParticipantTournamentCommand , OpenBecameParticipantTournamentCommand>();
            // A single registration that is exposed as both the bonus processor and the bonus info
            // provider.
            container.Register<PlayerTournamentFeatureBonusProcessor>().As<IFeatureBonusProcessor>().As<IFeatureBonusInfoProvider>();
            // Each tab controller type in TournamentController's tab map has to be registered here
            // for its type-based creation to resolve.
            RegisterController<TournamentController>(container);
            // Each content view is registered just after the controller that uses it, and the
            // helper's constraint checks that the view implements the interface.
            RegisterContentView<ITournamentPopupView, TournamentPopupView>(container);
            RegisterController<BalanceTabController>(container);
            RegisterContentView<IBalanceTabView, BalanceTabView>(container);
            RegisterController<ParticipantsTabController>(container);
            RegisterContentView<IParticipantsTabView, ParticipantsTabView>(container);
            // These two template views have no controller registration of their own.
            RegisterContentView<IParticipantTemplateView, ParticipantTemplateView>(container);
            RegisterContentView<ISeparatorTemplateView, SeparatorTemplateView>(container);
            RegisterController<WonTabController>(container);
            RegisterContentView<IWonTabView, WonTabView>(container);
            RegisterContentView<IBecameParticipantTournamentPopup , BecameParticipantTournamentPopup>(container);
            // These names are written out in full because the CollectPoints namespace is not among
            // the using directives.
            RegisterController<BB.Features.PlayerTournament.Common.CollectPoints.CollectTournamentPointsController>(container);
            RegisterContentView<BB.Features.PlayerTournament.Common.CollectPoints.IPlayerTournamentCollectPointsPopup, BB.Features.PlayerTournament.Common.CollectPoints.PlayerTournamentCollectPointsPopup>(container);
            // Three lose controllers come one after another with no content view between them; the
            // only view registered after them is IMessageTabView.
            RegisterController<LoseController>(container);
            RegisterController<LoseParticipantController>(container);
            RegisterController<LoseThresholdController>(container);
            RegisterContentView<IMessageTabView, MessageTabView>(container);
            // The paytable command is registered directly, but its controller and view go through
            // the helpers like the tabs do.
            container.Register< IOpenPlayerTournamentPaytableCommand , OpenPlayerTournamentPaytableCommand >();
            RegisterController<PaytableController>( container );
            RegisterContentView<IPaytableView , PaytableView >( container );
            container.Register<IPlayerTournamentAnalytics , PlayerTournamentAnalytics >();
            container.Register<IMapPanelFeatureLauncher , PlayerTournamentMapPanelFeatureLauncher >();
            container.Register<IProcessPlayerTournamentCommand , ProcessPlayerTournamentCommand >();
            // Scoped per authenticated lifetime, so within one scope every consumer reads and
            // writes the same repository instance.
            container.Register<ITournamentOpenRequestedRepository , TournamentOpenRequestedRepository>()
                .InstancePerMatchingLifetimeScope( "Authenticated");
            // Registered under all of its interfaces like the facade, but no lifetime is set.
            // Whether those interfaces share an instance depends on the container's default.
            container.Register<TournamentCollector>().AsImplementedInterfaces();
            // The container does not dispose these two views; whoever uses them has to dispose
            // them.
            container.Register<ITournamentSoundsView , TournamentSoundsView>().ExternallyOwned();
            container.Register<ITournamentRewardContainerTooltipView , TournamentRewardContainerTooltipView>().ExternallyOwned();
            container.Register<IPlayerTournamentRewardDescriptionTextCreator , PlayerTournamentRewardDescriptionTextCreator>();
            container.Register<IPlayerTournamentHelper , PlayerTournamentHelper>();
            // The settings, icon storage and badge processor below are each kept to one instance
            // per authenticated scope.
            container
                    .Register<IPlayerTournamentSettings , PlayerTournamentSettings>()
                    .InstancePerMatchingLifetimeScope( "Authenticated");
            // The converter sets no lifetime, unlike the settings registered just above it.
            container.Register< IPlayerTournamentConverter , PlayerTournamentConverter>( );
            // Like the settings, the icon storage is created once per authenticated scope.
            container
                    .Register< IPlayerTournamentIconStorage , PlayerTournamentIconStorage>()
                    .InstancePerMatchingLifetimeScope( "Authenticated");
            // This badge processor is scoped per authenticated lifetime, while the post card badge
            // provider at the end of Load is not.
            container
                    .Register< IPlayerTournamentBadgeProcessor , PlayerTournamentBadgeProcessor>()
                    .InstancePerMatchingLifetimeScope( "Authenticated");
            // Registered under all of its implemented interfaces, with one instance per
            // authenticated scope.
            container.Register<PlayerTournamentIxtalorCommunicationService>()
                     .AsImplementedInterfaces()
                     .InstancePerMatchingLifetimeScope( "Authenticated" );
            // Exposed only as the featured docks cache updater, named in full because that
            // namespace is not imported. Its concrete type cannot be resolved directly.
            container.Register<PlayerTournamentFeaturedDocksDtoCacheUpdater>()
                     .As< BB.Features.FeaturedDocks.IFeaturedDocksDtoCacheUpdater>()
                     .InstancePerMatchingLifetimeScope( "Authenticated" );
            // Registered as an IGameFeatureProcessor, with one instance per authenticated scope.
            container.Register<IGameFeatureProcessor , PlayerTournamentGameFeatureProcessor>()
                     .InstancePerMatchingLifetimeScope( "Authenticated" );
            // The round metrics controller goes through the controller helper, but its repository
            // is registered directly and scoped per authenticated lifetime.
            RegisterController<PlayerTournamentRoundMetricsController>( container );
            // Scoped per authenticated lifetime, so within one scope every consumer shares the
            // same round metrics repository.
            container.Register<IPlayerTournamentRoundMetricsRepository , PlayerTournamentRoundMetricsRepository>()
                     .InstancePerMatchingLifetimeScope( "Authenticated" );
            // No lifetime is set, so the post card badge provider follows the container's default.
            container.Register<IGameFeaturePostCardBadgeProvider , BB.Features.PlayerTournament.Common.PlayerTournamentPostCardBadgeProvider>();
        }

        // The calls above name ContainerExtensions' extension methods bare (using static does not bring
        // extension methods in as simple names); these hand them on.
        private static void RegisterController<TController>(ContainerBuilder container) where TController : BB.Controllers.ControllerBase
            => container.RegisterController<TController>();
        /// <summary>
        /// The TImpl : TContentView constraint makes a pair whose implementation does not match its
        /// view interface fail at compile time, not at resolve time.
        /// </summary>
        private static void RegisterContentView<TContentView, TImpl>(ContainerBuilder container) where TContentView : BB.Assets.IContentView where TImpl : TContentView
            => container.RegisterContentView<TContentView, TImpl>();

    }

}
