/*
 * Xunit tests that drive the bingo map's tutorials through a real Autofac container and a live
 * node tree, with services replaced by TournamentsTests.Answers.Of proxies that are given member
 * names paired with values or callbacks. Each test follows the same order: build the root
 * container, open a child scope that loads the tutorial modules and the proxies, initialize the
 * game, build the nodes, then start a controller or service. AgeGateTests.TickUntil advances the
 * game until a condition holds, and the tests wait this way for tooltips to appear and disappear
 * and for results to complete. Tooltip gives each resolve its own tree whose root id
 * "tooltip_root" is the node the tests poll for.
 */
using System;
using System.Threading.Tasks;
using BB.App.Composition;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.App.Tutorial.Common;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Models;
using BB.Features.ErrorHandling;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using BB.App.Tutorial.BingoMap.Ftue;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Tests;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using Xunit;

namespace BB.App.Tests
{
    public class MapTutorialTests
    {
        /// <summary>The bingo map's tutorial overlay with the tooltip's placeholder.</summary>
        private class Overlay : ContentView, IBingoMapOverlayView
        {
            /// <summary>
            /// The content's only child is an empty container with the id "placeholder_5", so a
            /// lookup by that id inside the overlay finds this node and nothing else.
            /// </summary>
            public Overlay(Game game) : base(new ContainerNode(game), null)
            {
                Content.AddChild(new ContainerNode(game) { Id = "placeholder_5" });
            }
        }

        [Fact]
        public async Task The_bingo_maps_daily_bonus_tutorial_points_at_the_button_and_ends_when_the_map_reports_the_bonus_closed()
        {
            var game = new AgeGateTests.TestGame();
            var navigationStack = new NavigationStack();
            // The scene holder is registered as the scope's ISceneHolder below, so the tutorial
            // sees the BingoMap scene for the whole test.
            var sceneHolder = new SceneHolder { Scene = SceneType.BingoMap };
            // The featured system's config as the server sends it: the lobby step not yet shown.
            var tutorialConfig = new GameConfigEntity<DailyBonusTutorialConfig>("daily_bonus_tutorial",
                new CurrentThreadEnvironment(), new JsonGameConfigConverter());
            // This same entity is what the featured-system proxy returns for
            // DailyBonusTutorialConfig, so the last assertion reads the config the tutorial
            // changed.
            tutorialConfig.SetConfigData(new FeatureModel(), "{\"lobby_step\": true}");
            using (IContainer container = new AutofacContainer())
            {
                // Registrations on the root builder must be built before OpenScope; the child
                // scopes resolve Game, NavigationStack and IControllerFactory from here.
                var builder = container.CreateBuilder();
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(navigationStack);
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Build();

                using (var scope = container.OpenScope(Scopes.Authenticated, b =>
                {
                    new TutorialModule().Load(b);
                    new MapTutorialModule().Load(b);
                    b.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                    // The delegate makes a new Overlay on each resolve, and ExternallyOwned keeps
                    // the container from disposing it when the scope ends.
                    b.RegisterDelegate<IBingoMapOverlayView>(c => new Overlay(game)).ExternallyOwned();
                    b.RegisterDelegate(c => Tooltip(game)).ExternallyOwned();
                    b.RegisterInstance<ISceneHolder>(sceneHolder);
                    b.RegisterInstance(TournamentsTests.Answers.Of<ITutorialApi>());
                    b.RegisterInstance(TournamentsTests.Answers.Of<ITutorialCommunicationService>());
                    b.RegisterInstance(TournamentsTests.Answers.Of<IShowTutorialPopupCommand>());
                    // A NextDate of DateTime.MinValue lies before any current time.
                    b.RegisterInstance(TournamentsTests.Answers.Of<IDailyBonusFacade>(("DailyBonus", new DailyBonusModel { NextDate = DateTime.MinValue })));
                    b.RegisterInstance(TournamentsTests.Answers.Of<IFeaturedSystemGameConfigs>(("DailyBonusTutorialConfig", tutorialConfig)));
                }))
                using (var map = scope.OpenScope("BingoMap", new BingoMapTutorialModule().Load))
                {
                    // The player has been through the map's welcome and daily bonus steps before.
                    map.Resolve<ITutorialStepsRepository>().CompleteSteps(new[] { TutorialStepId.WelcomeBonusShown, TutorialStepId.DailyBonus });
                    // The game is initialized only after both scopes exist and before any node is
                    // created on it.
                    game.Initialize();
                    var hud = new ContainerNode(game);
                    game.AddComponent(hud);
                    // The tutorial's tooltip is looked up under the canvas, but the button it
                    // points at sits outside the canvas, directly in the hud.
                    var dailyBonus = new ButtonNode(game) { Id = "daily" };
                    hud.AddChild(dailyBonus);
                    var sharedScene = new ContainerNode(game);
                    hud.AddChild(sharedScene);
                    var canvas = new ContainerNode(game);
                    sharedScene.AddChild(canvas);
                    // The thread guard is bound to the current thread, so view work has to run on
                    // the thread that ticks the game.
                    var viewContext = new ViewContext(canvas, navigationStack, new ThreadGuard(new CurrentThreadEnvironment()),
                        TournamentsTests.Answers.Of<global::EventStream.IEventStream>(), map.Resolve<IShowingBehaviorManager>());

                    // Passing the map scope makes the controller resolve its dependencies from the
                    // BingoMap scope, where the completed steps were just recorded.
                    var tutorial = map.Resolve<IControllerFactory>().CreateEx<MapDailyBonusTutorialControllerBase>(map)
                        .WithCanvas(canvas).WithContext(viewContext).Build();
                    tutorial.Start();

                    // The tutorial's tooltip shows at the daily bonus button; the player presses the button.
                    await AgeGateTests.TickUntil(game, () => canvas.FindById<ContainerNode>("tooltip_root") != null);
                    dailyBonus.DoClick();
                    await AgeGateTests.TickUntil(game, () => canvas.FindById<ContainerNode>("tooltip_root") == null);
                    // Clicking the button only removes the tooltip; the tutorial stays open until
                    // the close event reaches it.
                    Assert.False(tutorial.Result.IsCompleted);

                    // The bonus popup closes; the map panel hands the event to its feature launchers.
                    var closed = new BB.Features.DailyBonus.Events.DailyBonusClosedEvent();
                    // Assert.Single fails unless exactly one of the map scope's launchers accepts
                    // the closed event; the condition's out value is discarded.
                    var launcher = Assert.Single(map.Resolve<BB.Features.Infra.IMapPanelFeatureLauncher[]>(), l => l.CheckConditions(closed, out _));
                    await launcher.LaunchAsync(closed, null);
                    await AgeGateTests.TickUntil(game, () => tutorial.Result.IsCompleted);
                    // Checked before it is awaited: once the ticks stop, an unfinished tutorial would never end.
                    Assert.True(tutorial.Result.IsCompleted);
                    // Completed is the expected outcome; any other TutorialResult fails the test.
                    Assert.Equal(TutorialResult.Completed, await tutorial.Result);
                    // The tutorial has written the lobby step as shown into the shared config
                    // entity.
                    Assert.True(tutorialConfig.Config.IsTutorialLobbyStepShown);
                }
            }
        }

        /// <summary>The map's lobby flow, which starts the first-time map tutorials on its canvas.</summary>
        private class LobbyFlow : ControllerBase
        {
            /// <summary>
            /// Every lifecycle hook is empty: LobbyFlow only supplies a parent controller, a canvas
            /// and a StopToken for the service call below.
            /// </summary>
            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        [Fact]
        public async Task The_first_milestone_tutorial_points_at_its_city_until_the_map_opens_the_postcard_and_saves_its_step()
        {
            var game = new AgeGateTests.TestGame();
            var navigationStack = new NavigationStack();
            // The list collects, in order, every step id the tutorial API proxy receives through
            // CompleteTutorialAsync.
            var completed = new System.Collections.Generic.List<TutorialStepId>();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(navigationStack);
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                using (var scope = container.OpenScope(Scopes.Authenticated, b =>
                {
                    new TutorialModule().Load(b);
                    new MapTutorialModule().Load(b);
                    b.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                    b.RegisterDelegate(c => Tooltip(game)).ExternallyOwned();
                    b.RegisterInstance<ISceneHolder>(new SceneHolder { Scene = SceneType.MapOverlay });
                    // Each call of the registered Func builds a new strategy builder with a proxy
                    // error handler, null collaborators and no error-code converters.
                    b.RegisterDelegate<Func<INetworkExecutionStrategyBuilder>>(c => () => new NetworkExecutionStrategyBuilder(
                        TournamentsTests.Answers.Of<IErrorHandler>(), null, null, null, null, null, new IErrorDescriptionToErrorCodeConverter[0]));
                    // The server's tutorial API takes the completed step.
                    b.RegisterInstance(TournamentsTests.Answers.Of<ITutorialApi>(("CompleteTutorialAsync",
                        (Func<object[], object>)(args => { completed.Add((TutorialStepId)args[0]); return Task.CompletedTask; }))));
                    // The login's first-time data: the map help is done, the first milestone's finger points at city 7.
                    b.RegisterInstance(TournamentsTests.Answers.Of<IFtueInfoFacade>(
                        ("IsStepAvailable", (Func<object[], object>)(args => (FtueTutorialStep)args[0] == FtueTutorialStep.FirstMilestoneNotCompleted)),
                        ("StepsContext", new FtueStepsContext(new FtueFingerOnFirstMilestoneCities(7), null))));
                    b.RegisterInstance(TournamentsTests.Answers.Of<IShowTutorialPopupCommand>());
                    // LoadLobbyTutorialAsync answers with a task that has already completed with
                    // true.
                    b.RegisterInstance(TournamentsTests.Answers.Of<IFtueLoader>(("LoadLobbyTutorialAsync", Task.FromResult(true))));
                    b.RegisterInstance(TournamentsTests.Answers.Of<IFtueResourcesPathResolver>(("MapTutorialBundleId", "ftue/map_tutorial")));
                    // Answers.Of is generic, so reflection closes it over each collaborator type;
                    // the empty answer array is wrapped in an object array so Invoke passes it as
                    // the single argument.
                    foreach (var type in LobbyFlowCollaborators)
                    {
                        var proxy = typeof(TournamentsTests.Answers).GetMethod(nameof(TournamentsTests.Answers.Of)).MakeGenericMethod(type)
                            .Invoke(null, new object[] { Array.Empty<(string, object)>() });
                        // As(type) registers the proxy under the collaborator's interface instead
                        // of under its runtime proxy type.
                        b.RegisterInstance(proxy).As(type);
                    }
                }))
                {
                    game.Initialize();
                    var hud = new ContainerNode(game);
                    game.AddComponent(hud);
                    // The id "city_7_cont" matches the city 7 named in the first-time steps
                    // context, and the tooltip is later found under the button inside it.
                    var city = new ContainerNode(game) { Id = "city_7_cont" };
                    var cityButton = new ButtonNode(game) { Id = "city_button" };
                    city.AddChild(cityButton);
                    hud.AddChild(city);
                    var map = new ContainerNode(game);
                    hud.AddChild(map);
                    var canvas = new ContainerNode(game);
                    map.AddChild(canvas);
                    var viewContext = new ViewContext(canvas, navigationStack, new ThreadGuard(new CurrentThreadEnvironment()),
                        TournamentsTests.Answers.Of<global::EventStream.IEventStream>(), scope.Resolve<IShowingBehaviorManager>());
                    var lobbyFlow = scope.Resolve<IControllerFactory>().CreateEx<LobbyFlow>().WithCanvas(canvas).WithContext(viewContext).Build();
                    // The lobby flow has to be started before its StopToken is handed to the
                    // service.
                    lobbyFlow.Start();

                    // The run starts here and is not awaited; the test polls it, and it completes
                    // with a bool.
                    var run = scope.Resolve<IFtueMapLobbyFlowService>().TryStartMapFirstMilestoneTutorialAsync(lobbyFlow, viewContext, canvas, lobbyFlow.StopToken);

                    // The finger tooltip stands at the city's button until the map reports its postcard opening.
                    await AgeGateTests.TickUntil(game, () => cityButton.FindById<ContainerNode>("tooltip_root") != null);
                    // While the tooltip stands, the run has not ended.
                    Assert.False(run.IsCompleted);
                    // The step may still be subscribing on another thread when its tooltip shows: the map reports until the run ends.
                    var workflow = scope.Resolve<IMapTutorialWorkflowManager>();
                    await AgeGateTests.TickUntil(game, () => { workflow.ReportPostcardOpening(); return run.IsCompleted; });
                    Assert.True(run.IsCompleted);
                    // A true result means the tutorial ran to its end.
                    Assert.True(await run);
                    Assert.Null(cityButton.FindById<ContainerNode>("tooltip_root"));
                    // The step is recorded through the API proxy, possibly after the run has
                    // ended, so the test ticks until the list fills.
                    await AgeGateTests.TickUntil(game, () => completed.Count > 0);
                    // Exactly one step, First, was sent to the server.
                    Assert.Equal(new[] { TutorialStepId.First }, completed);
                }
            }
        }

        /// <summary>
        /// Each of these types is registered with an Answers.Of proxy that has no answers, so
        /// resolving any of them gives a proxy instead of a resolution failure.
        /// </summary>
        private static readonly Type[] LobbyFlowCollaborators =
        {
            typeof(BB.Features.GameStates.IGameStateManager), typeof(IDailyBonusFacade), typeof(BB.Features.DailyBonus.Commands.IOpenDailyBonusCommand),
            typeof(BB.App.Map.Animations.IUnlockAnimationDataCollector), typeof(BB.Features.Ftue.Infrastructure.IFtueSettings),
            typeof(BB.Features.Ftue.Analytics.IFtueAnalytics), typeof(BB.Features.Ftue.BoostTooltip.IFtueBoostTooltipManager),
            typeof(BB.App.Map.IMapFirstFrameTask),
        };

        /// <summary>
        /// Each call builds a fresh tree: a root with the id "tooltip_root" over a "tooltip"
        /// control, wrapped with a null second argument.
        /// </summary>
        private static TutorialTooltip Tooltip(Game game)
        {
            var root = new ContainerNode(game) { Id = "tooltip_root" };
            root.AddChild(new ControlNode(game) { Id = "tooltip" });
            return new TutorialTooltip(root, null);
        }

        /// <summary>
        /// The map's lobby flow at app launch (FtueMapLobbyFlowService in the player's scope of the game's composition): with
        /// the login's first-time data switching the daily bonus' auto opening on and the bonus ready, the daily bonus opens
        /// once the map has rendered its first frame.
        /// </summary>
        [Fact]
        public Task The_daily_bonus_opens_at_app_launch_when_the_logins_first_time_data_switches_its_auto_opening_on()
        {
            // The list records the second argument of each ExecuteAsync call on the open command,
            // so the assertion can check both the number of opens and their source.
            var opened = new System.Collections.Generic.List<string>();
            return MapAndGamesTests.InPlayerScope(b => b.RegisterInstance(TournamentsTests.Answers.Of<BB.Features.DailyBonus.Commands.IOpenDailyBonusCommand>(("ExecuteAsync",
                (Func<object[], object>)(args => { opened.Add((string)args[1]); return Task.CompletedTask; })))), async (game, auth, hud, viewContext, canvas, selected) =>
            {
                // The login's first-time data: the daily bonus opens by itself; the bonus is ready and the map is drawn.
                auth.Resolve<IFtueInfoCollector>().TryCollect(new BB.Features.Communication.Authentication.Dto.FtueDto
                {
                    uncompletedSteps = new string[0], enabledFeatures = new[] { "dailyBonusAutoOpeningEnabled" },
                    stepsContext = new BB.Features.Communication.Authentication.Dto.FtueStepsContextDto()
                });
                // A NextDate of DateTime.MinValue lies before any current time.
                auth.Resolve<BB.Features.Communication.GameSession>().DailyBonus = new DailyBonusModel { NextDate = DateTime.MinValue };
                // The first frame is reported as rendered before the service is asked to open the
                // bonus.
                auth.Resolve<BB.App.Map.IMapFirstFrameTask>().ProcessFrameRendered();

                await auth.Resolve<IFtueMapLobbyFlowService>().TryOpenDailyBonusAsync(hud);

                // The bonus opened exactly once, with "AppLaunchAction" as the command's second
                // argument.
                Assert.Equal(new[] { "AppLaunchAction" }, opened);
            });
        }
    }
}
