/*
 * Checks that the top panel and the piggy widgets work when built from the game's own composition
 * modules, with small hand-written views that record what the controllers do to them. Each test
 * fills an Autofac-backed container with modules and answer objects, initializes a TestGame with a
 * canvas, and starts a Lobby root controller whose HandleEvent keeps every event passed up to it.
 * It then adds the controller under test beneath the lobby and ticks the game until the views show
 * the expected state. The assertions read the recorded view fields, the lobby's event list and the
 * canvas's children. The last test drives OneRewardService directly through a
 * SynchronizationContext that runs posted work inline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Piggy;
using BB.App.Panels.Top;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.Inventory;
using BB.Features.Models;
using BB.Features.Models.Piggy;
using BB.Features.OneReward;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Events;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.Piggy.Composition;
using BB.Features.Stars;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Tests;
using BB.Features.TopPanel.Composition;
using BB.Features.TopPanel.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common.Composition;
using BB.Features.TopPanel.Widgets.Piggy;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.Features.User.Inventory.Coins;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Inventory.PowerUps;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.Features.VisitAnimator.Composition;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.App.Tests
{
    public class TopPanelTests
    {
        /// <summary>The top bar's scene: its widget placeholders and whether it shows the piggy icon.</summary>
        private class TopPanel : ContentView, ITopPanelView
        {
            /// <summary>
            /// Each placeholder is its own ContainerNode, so the first test can check that the
            /// piggy widget, and nothing else, ends up under PiggyPlaceholder.
            /// </summary>
            public TopPanel(Game game) : base(new ContainerNode(game), null)
            {
                ExperiencePlaceholder = new ContainerNode(game);
                CoinsPlaceholder = new ContainerNode(game);
                CreditsPlaceholder = new ContainerNode(game);
                PowerUpsPlaceholder = new ContainerNode(game);
                BoostPlaceholder = new ContainerNode(game);
                OneRewardPlaceholder = new ContainerNode(game);
                PiggyPlaceholder = new ContainerNode(game);
            }

            public ContainerNode ExperiencePlaceholder { get; }
            public ContainerNode CoinsPlaceholder { get; }
            public ContainerNode CreditsPlaceholder { get; }
            public ContainerNode PowerUpsPlaceholder { get; }
            public ContainerNode BoostPlaceholder { get; }
            public ContainerNode OneRewardPlaceholder { get; }
            public ContainerNode PiggyPlaceholder { get; }
            /// <summary>
            /// Both VIP logo flags answer false and the show/hide methods do nothing, so the VIP
            /// logo state never changes.
            /// </summary>
            public bool IsVipLogoShown => false;
            public bool IsVipLogoHidden => false;
            /// <summary>
            /// Only ShowPiggyIcon and HidePiggyIcon change this flag; it starts false, so the first
            /// test's check for true proves the panel called ShowPiggyIcon.
            /// </summary>
            public bool PiggyIconShown;
            public void MoveIn() { }
            public void MoveOut() { }
            public void HideBackground() { }
            public void ShowPiggyIcon() => PiggyIconShown = true;
            public void HidePiggyIcon() => PiggyIconShown = false;
            public void ShowVipLogo() { }
            public void HideVipLogo() { }
            public void SetCoinsWidgetVisibility(bool visible) { }
        }

        /// <summary>The piggy widget's scene: its button and the piggy data it shows.</summary>
        private class PiggyWidget : ContentView, IPiggyWidgetView
        {
            public PiggyWidget(Game game) : base(new ContainerNode(game), null)
            {
                Button = new ButtonNode(game);
                // Clicks on the real ButtonNode are forwarded to Clicked, so a test's
                // Button.DoClick reaches whatever controller subscribed to the view.
                Button.Clicked += () => Clicked?.Invoke();
            }

            public event Action Clicked;
            /// <summary>
            /// Holds the last data given to SetData and stays null until the first call, which is
            /// why the tests' wait conditions read it with ?.
            /// </summary>
            public PiggyInfoModel Shown;
            public AbstractButtonNode Button { get; }
            /// <summary>
            /// The tooltip container is the widget's own content node, so tooltips are hosted under
            /// the widget itself.
            /// </summary>
            public ContainerNode TooltipContainer => Content;
            public void SetData(PiggyInfoModel data) => Shown = data;
            /// <summary>
            /// Completes at once, so showing the widget never waits on an animation.
            /// </summary>
            public Task MoveInAsync() => Task.CompletedTask;
            public void MoveOut() { }
            public void SetHidden() { }
            public void MuteHoverSound() { }
        }

        /// <summary>The lobby's piggy widget scene, which also shows the piggy's sale.</summary>
        private class PromoPiggyWidget : PiggyWidget, IPiggyPromoWidgetView
        {
            /// <summary>
            /// Adds only no-op sale members to PiggyWidget, so everything the tests record still
            /// comes from the base class fields.
            /// </summary>
            public PromoPiggyWidget(Game game) : base(game) { }
            public void SetPromo(int promoId) { }
            public void ShowSaleRibbon() { }
        }

        /// <summary>A tooltip of the piggy widget; it records whether it was taken down.</summary>
        private class Tooltip : ContentView, IPiggyStatusTooltip
        {
            public Tooltip(Game game) : base(new ContainerNode(game), null) { }
            /// <summary>
            /// Set by OnDispose; the rebuild test reads it per tooltip to tell which ones were
            /// taken down with the old view.
            /// </summary>
            public bool Disposed;
            public event Action Hidden;
            protected override void OnDispose() => Disposed = true;
            public void SetData(PiggyInfoModel data) { }
            public void SetData(PiggyInfoModel info, string currencyCode) { }
            public bool CanDisplayFormattedPrice(string formattedPrice, FontName font) => true;
            public void SetStatusText(int creditsAmount, string priceLabel) { }
            public void ShowInWorldPosition(ContainerNode node, Point position) { }
            public void ShowInWorldPosition(ContainerNode node, Vector2D position) { }
            public void ShowInPosition(ContainerNode node, Vector2D position) { }
            public void ShowInRelativePosition(ContainerNode node, Vector2D position) { }
            public void Show(ContainerNode node) { }
            /// <summary>
            /// Raises Hidden synchronously inside the call, so listeners run before Hide returns.
            /// </summary>
            public void Hide() => Hidden?.Invoke();
        }

        /// <summary>The lobby above the top panel: it takes the events the panel passes on.</summary>
        private class Lobby : AgeGateTests.Root
        {
            /// <summary>
            /// Every event in arrival order; the tests clear it or search it for OpenPiggyEvent.
            /// </summary>
            public readonly List<IEvent> Events = new List<IEvent>();

            protected override bool HandleEvent(IEvent e)
            {
                // Each event is recorded and answered with true, so any event the panel or widget
                // passes up lands in Events.
                Events.Add(e);
                return true;
            }
        }

        /// <summary>
        /// Answers the piggy request with an active piggy holding 350 credits and showPiggy set to
        /// 1; the purchase and close impressions throw at once if any code calls them.
        /// </summary>
        private class Server : IPiggyApi
        {
            public Task<GetPiggyDataResponseDto> GetPiggyDataAsync() => Task.FromResult(new GetPiggyDataResponseDto
            {
                piggyInfo = new PiggyDto { status = PiggyStatus.Active, credits_amount = 350, showPiggy = 1 }
            });

            public Task SendTutorialImpressionAsync() => Task.CompletedTask;
            public Task<PiggyImpressionResponseDto> SendPurchaseImpressionAsync() => throw new NotSupportedException();
            public Task<PiggyImpressionResponseDto> SendCloseImpressionAsync() => throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a T through Answers.Of whose Content answers a new ContainerNode, so the panel
        /// has a node to place for each widget view the test does not inspect.
        /// </summary>
        private static T View<T>(Game game) =>
            Answers.Of<T>(("Content", new ContainerNode(game)));

        /// <summary>
        /// Runs the whole path: the piggy data fetch, the panel placing the piggy widget, the
        /// widget showing the server's data, and a click reaching the lobby as OpenPiggyEvent.
        /// </summary>
        [Fact]
        public async Task The_top_panel_shows_the_piggy_of_the_servers_answer_and_its_piggy_widget_opens_the_piggy()
        {
            var game = new AgeGateTests.TestGame();
            var topPanel = new TopPanel(game);
            var piggyWidget = new PiggyWidget(game);
            // The YAML turns on both the piggy and the one-reward features in the dynamic config
            // that the modules read.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(),
                new MemoryStream(Encoding.UTF8.GetBytes("piggy:\n  enabled: true\none_reward:\n  enabled: true\n")));
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // The feature modules register the panel's and piggy's own types; the
                // registrations that follow supply the views, the server and the services those
                // types depend on.
                new TopPanelModule().Load(builder);
                new WidgetsDecorationsModule().Load(builder);
                new VisitAnimatorModule().Load(builder);
                new PiggyModule().Load(builder);
                new BB.Features.VipUi.Composition.VipUiModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                // Registering the controller lets CreateAndAddController build TopPanelController
                // later through the scope's controller factory.
                builder.RegisterController<TopPanelController>();
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<INetworkExecutionStrategyBuilder>(c =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // The one-reward feature is off for this session: the panel leaves its widget out.
                builder.RegisterInstance(new ServerSession("s", 1, "t", new OneRewardInfo(), DateTime.UtcNow, "", false, "", "", 7));
                // Built by the container from the config and the ServerSession registered just
                // above.
                builder.Register<OneRewardServiceSettings>();
                // The inventory gives the coins, credits and experience widgets values to read: 10
                // coins, 20 credits, level 3 with 100 max experience; no assertion depends on
                // them.
                builder.RegisterInstance(new GameSession
                {
                    UserInventory = new UserInventoryModel { Coins = 10, Credits = 20, LevelInfo = new LevelInfoModel { Level = 3, MaxExperience = 100 } },
                    GameInfo = new GameInfoModel()
                });
                // The scenes of the panel and its widgets, and the features beside the panel.
                builder.RegisterInstance<ITopPanelView>(topPanel);
                builder.RegisterInstance(View<BB.Features.TopPanel.Widgets.Experience.Views.IExperienceWidgetView>(game));
                builder.RegisterInstance(View<BB.Features.TopPanel.Widgets.Coins.Views.ICoinsWidgetView>(game));
                builder.RegisterInstance(View<BB.Features.TopPanel.Widgets.Credits.Views.ICreditsWidgetView>(game));
                builder.RegisterInstance(View<BB.Features.TopPanel.Widgets.PowerUps.Views.IPowerUpsWidgetView>(game));
                builder.RegisterInstance(View<BB.Features.TopPanel.Widgets.Boosts.Views.IBoostsWidgetView>(game));
                // The same PiggyWidget is both the registered view and the factory's result on the
                // next line, so whichever path the panel takes, the test inspects the object it
                // shows.
                builder.RegisterInstance<IPiggyWidgetView>(piggyWidget);
                builder.RegisterInstance(Answers.Of<IPiggyViewsFactory>(("CreateWidgetAsync", Task.FromResult(new OperationResult<IPiggyWidgetView>(piggyWidget)))));
                builder.RegisterInstance<IPiggyApi>(new Server());
                // The credits widget's store command (its credits -> store path is tested through the game's composition, MapAndGamesTests).
                builder.RegisterInstance(Answers.Of<IOpenStoreCommand>());
                // An empty list of active boosts, so the boosts widget has nothing to show.
                builder.RegisterInstance(Answers.Of<IBoostsManager>(("GetActiveBoosts", Array.Empty<BoostModel>())));
                builder.RegisterInstance(Answers.Of<IExperienceEventProducer>());
                builder.RegisterInstance(Answers.Of<ICoinsEventProducer>());
                builder.RegisterInstance(Answers.Of<ICreditsEventProducer>());
                builder.RegisterInstance(Answers.Of<IPowerUpsEventProducer>());
                builder.RegisterInstance(Answers.Of<IBalancePlaceholder>());
                builder.RegisterInstance(Answers.Of<IOpenUserInventoryCommand>());
                builder.RegisterInstance(Answers.Of<IStarsExperienceWidgetAnimator>());
                builder.RegisterInstance(Answers.Of<IPiggyNotificationsManager>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemPriceFormatter>());
                builder.RegisterInstance(Answers.Of<IFeatureFactory>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemRepository>());
                builder.RegisterInstance(Answers.Of<ISessionUpdateService>());
                builder.RegisterInstance(Answers.Of<BB.Features.Resources.ICreateResourceCommand>());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeatureFlags.IFeatureFlagsFacade>());
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.Converters.IRewardConverter>());
                // The root container is built before the scope is opened, so the scope can add its
                // own registrations on top of it.
                builder.Build();

                // The popup command, controller factory and create-controller command are
                // registered in the "Authenticated" scope, so the controllers they build resolve
                // their services from this scope.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    // The piggy service of the session takes the server's answer when the lobby fetches it.
                    var piggy = scope.Resolve<IPiggyService>();
                    // Fetching through the command fills the scope's piggy service from Server;
                    // IsCompleted confirms the fetch succeeded and IsAvailable confirms the
                    // service took the active piggy.
                    var piggyData = await scope.Resolve<IGetPiggyDataCommand>().ExecuteSilentAsync(CancellationToken.None);
                    Assert.True(piggyData.IsCompleted);
                    Assert.True(piggy.IsAvailable);

                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The view context puts everything under the test canvas, guards threads
                    // against the current thread and passes the scope's showing-behavior manager
                    // on.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    // The lobby is built and started first because the panel is added beneath it,
                    // which is how the panel's events reach Lobby.HandleEvent.
                    var lobby = scope.Resolve<IControllerFactory>().CreateEx<Lobby>().WithCanvas(canvas).WithContext(viewContext).Build();
                    lobby.Start();
                    scope.Resolve<ICreateControllerCommand>().CreateAndAddController<TopPanelController, TopPanelController.Parameters>(lobby,
                        new TopPanelController.Parameters(new TopPanelAppearanceConfiguration(true, true)));
                    // Waits for both the active data on the widget and its content being attached
                    // under some parent, so the assertions below do not race the panel's
                    // asynchronous setup.
                    await AgeGateTests.TickUntil(game, () => piggyWidget.Shown?.Status == PiggyStatus.Active && piggyWidget.Content.Parent != null);

                    Assert.True(topPanel.PiggyIconShown);
                    Assert.Equal(350, piggyWidget.Shown.CreditsAmount);
                    // Assert.Single also proves the piggy placeholder holds no other node beside
                    // the widget's content.
                    Assert.Same(piggyWidget.Content, Assert.Single(topPanel.PiggyPlaceholder.Children));

                    // Clearing drops the events raised while the controllers started, so the
                    // Single below counts only what the click produced.
                    lobby.Events.Clear();
                    piggyWidget.Button.DoClick();
                    Assert.IsType<OpenPiggyEvent>(Assert.Single(lobby.Events));
                }
            }
        }

        /// <summary>The top panel's piggy widget clicked while the piggy is locked: the click opens nothing.</summary>
        [Fact]
        public async Task The_top_panels_piggy_widget_clicked_while_the_piggy_is_locked_opens_nothing()
        {
            var game = new AgeGateTests.TestGame();
            var piggyWidget = new PiggyWidget(game);
            // A locked piggy with 0 credits and no timers or promos; the widget controller
            // receives it from the service's Info.
            var info = new PiggyInfoModel(PiggyStatus.Locked, OneRewardTier.None, 0, new PiggyTimerModel[0], new PiggyPromoModel[0],
                "", false, PiggySource.Undefined, 4);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // Only the widget controller and what it needs are registered here, without the
                // top panel, so the click result depends on the widget controller alone.
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterController<PiggyWidgetController>();
                builder.RegisterInstance(new PiggyEventsAggregator());
                builder.RegisterInstance(Answers.Of<IPiggyService>(("Info", info)));
                builder.RegisterInstance<IPiggyWidgetView>(piggyWidget);
                builder.RegisterInstance(Answers.Of<IPiggyViewsFactory>());
                builder.RegisterInstance(Answers.Of<IPiggyWidgetViewPathResolver>());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                game.Initialize();
                var canvas = new ContainerNode(game);
                game.AddComponent(canvas);
                var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                    Answers.Of<IEventStream>(), container.Resolve<IShowingBehaviorManager>());
                var lobby = container.Resolve<IControllerFactory>().CreateEx<Lobby>().WithCanvas(canvas).WithContext(viewContext).Build();
                lobby.Start();
                container.Resolve<ICreateControllerCommand>().CreateAndAddController<PiggyWidgetController, PiggyWidgetController.Parameters>(lobby,
                    new PiggyWidgetController.Parameters(true), contentContainer: canvas);
                // The click waits until the locked data is shown, so the controller already holds
                // the locked state when the click arrives.
                await AgeGateTests.TickUntil(game, () => piggyWidget.Shown?.Status == PiggyStatus.Locked);

                piggyWidget.Button.DoClick();
                // Only OpenPiggyEvent is looked for, so other events recorded by the lobby do not
                // fail the test.
                Assert.DoesNotContain(lobby.Events, e => e is OpenPiggyEvent);
            }
        }

        /// <summary>
        /// The lobby's piggy widget (FaceliftPiggyWidgetController, as the lobby's interface starts it): new piggy data that
        /// asks for the widget to be built again replaces its view, and the tooltips of the old view are taken down with it.
        /// </summary>
        [Fact]
        public async Task The_lobbys_piggy_widget_rebuilt_by_new_piggy_data_takes_down_the_old_views_tooltips()
        {
            var game = new AgeGateTests.TestGame();
            var info = new PiggyInfoModel(PiggyStatus.Active, OneRewardTier.None, 350, new PiggyTimerModel[0], new PiggyPromoModel[0],
                "", false, PiggySource.Undefined, 4);
            var piggyEvents = new PiggyEventsAggregator();
            var views = new List<PromoPiggyWidget>();
            var tooltips = new List<Tooltip>();
            // Each call of the returned delegate makes a Tooltip, appends it to tooltips in
            // creation order and wraps it as an OperationResult of T; the cast goes through object
            // because T is a type parameter.
            Func<object[], object> NewTooltip<T>() => args =>
            {
                var tooltip = new Tooltip(game);
                tooltips.Add(tooltip);
                return Task.FromResult<IOperationResult<T>>(new OperationResult<T>((T) (object) tooltip));
            };

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterController<FaceliftPiggyWidgetController>();
                builder.RegisterController<FaceliftPiggyWidgetTooltipController>();
                // The test raises DataUpdated on this same aggregator instance, so the controller
                // sees the update.
                builder.RegisterInstance(piggyEvents);
                builder.RegisterInstance(Answers.Of<IPiggyService>(("Info", info)));
                // The widget's scenes: each build makes a new view, each tooltip controller its two tooltips.
                builder.RegisterInstance(Answers.Of<IFaceliftPiggyViewsFactory>(
                    ("CreateWidgetViewAsync", (Func<object[], object>) (args =>
                    {
                        // Each build makes a fresh PromoPiggyWidget and appends it to views, so
                        // views holds the views in build order.
                        var view = new PromoPiggyWidget(game);
                        views.Add(view);
                        return Task.FromResult<IOperationResult<IPiggyPromoWidgetView>>(new OperationResult<IPiggyPromoWidgetView>(view));
                    })),
                    ("CreateWidgetTooltipAsync", NewTooltip<IPiggyWidgetTooltip>()),
                    ("CreateStatusTooltipAsync", NewTooltip<IPiggyStatusTooltip>())));
                builder.RegisterInstance(Answers.Of<IPiggyNotificationsManager>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemPriceFormatter>());
                builder.RegisterDelegate(c => Answers.Of<IPiggyWidgetTooltipBehaviour>());
                builder.RegisterDelegate(c => Answers.Of<IPiggyStatusTooltipBehaviour>());
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                game.Initialize();
                var canvas = new ContainerNode(game);
                game.AddComponent(canvas);
                var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                    Answers.Of<IEventStream>(), container.Resolve<IShowingBehaviorManager>());
                var lobby = container.Resolve<IControllerFactory>().CreateEx<Lobby>().WithCanvas(canvas).WithContext(viewContext).Build();
                lobby.Start();
                // The widget controller takes a plain bool parameter (true here) and places its
                // view on the canvas.
                container.Resolve<ICreateControllerCommand>().CreateAndAddController<FaceliftPiggyWidgetController, bool>(lobby, true,
                    viewContext: viewContext, contentContainer: canvas);
                // The widget's first update builds its view with the piggy's data and the view's tooltips.
                await AgeGateTests.TickUntil(game, () => tooltips.Count == 2);
                // By the time the first two tooltips exist, the test expects two views to have
                // been built.
                Assert.Equal(2, views.Count);

                // The same piggy info is raised again; the test then waits for two more tooltips,
                // the pair belonging to the rebuilt view.
                piggyEvents.DataUpdated.Raise(new PiggyDataUpdateArgs(info, true));
                await AgeGateTests.TickUntil(game, () => tooltips.Count == 4);

                // The third view built is the only node left on the canvas, so the earlier views
                // were removed from it.
                Assert.Same(views[2].Content, Assert.Single(canvas.Children));
                // Tooltips 0 and 1, made for the old view, are disposed, while tooltips 2 and 3,
                // made for the new view, stay alive.
                Assert.True(tooltips[0].Disposed && tooltips[1].Disposed);
                Assert.False(tooltips[2].Disposed || tooltips[3].Disposed);
            }
        }

        /// <summary>Runs what is posted to it at once.</summary>
        private class InlineContext : SynchronizationContext
        {
            /// <summary>
            /// Runs the callback on the caller's thread during Post, so work the service posts is
            /// finished before the call that posted it returns.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }

        /// <summary>
        /// The one-reward service the panel's one-reward widget listens to: once it initializes, it tells its listeners that
        /// it left maintenance.
        /// </summary>
        [Fact]
        public async Task The_one_reward_service_tells_its_listeners_it_left_maintenance_once_initialized()
        {
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(),
                new MemoryStream(Encoding.UTF8.GetBytes("one_reward:\n  enabled: true\n")));
            var settings = new OneRewardServiceSettings(config, new ServerSession("s", 1, "t", new OneRewardInfo(), DateTime.UtcNow, "", false, "", "", 7));
            // The thread environment answers its SynchronizationContext with InlineContext, so the
            // service's posted notifications run inside InitializeAsync.
            var service = new OneRewardService(settings,
                Answers.Of<Core.Threading.IThreadEnvironment>(("SynchronizationContext", new InlineContext())), Answers.Of<IOneReward>());
            var changes = new List<bool>();
            // The list's Add is the handler, so each raised maintenance value is recorded in
            // order.
            service.MaintenanceChanged += changes.Add;

            await service.InitializeAsync(CancellationToken.None);

            Assert.False(service.Maintenance);
            // Exactly one change, to false, was raised during initialization, and Maintenance
            // itself reads false afterwards.
            Assert.Equal(new[] { false }, changes);
        }
    }
}
