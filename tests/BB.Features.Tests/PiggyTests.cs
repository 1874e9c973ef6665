/*
 * Opens the piggy main popup the way the map panel does, with the piggy server's answers queued in
 * order, and checks that the popup shows the state from the second answer. PiggyModule and
 * ShowingBehaviorModule are composed in Autofac. Most neighbours come from
 * TournamentsTests.Answers, while the piggy API, the popup and the controller factories are
 * registered in the Authenticated scope. IGetPiggyDataCommand consumes the first answer to make
 * the piggy available, and opening the popup asks the server again. The game is ticked until
 * opening completes, and closing triggers the featured system once with PiggyClosed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.Infra;
using BB.Features.LoadingMonitoring;
using BB.Features.Models.Piggy;
using BB.Features.OneReward;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Controllers;
using BB.Features.Piggy.Common.Events;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.Features.Piggy.Composition;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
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
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    /// <summary>
    /// One test that needs both the root container and the Authenticated scope; the popup and the
    /// server outlive both so they can be asserted on after disposal.
    /// </summary>
    public class PiggyTests
    {
        /// <summary>The server's piggy answers, one per request.</summary>
        private class Server : IPiggyApi
        {
            /// <summary>
            /// Answers are handed out first in, first out. A request beyond the queued ones hits an
            /// empty Queue.Dequeue and throws, so extra requests fail the test.
            /// </summary>
            public readonly Queue<GetPiggyDataResponseDto> Answers = new Queue<GetPiggyDataResponseDto>();

            public Task<GetPiggyDataResponseDto> GetPiggyDataAsync() => Task.FromResult(Answers.Dequeue());
            public Task SendTutorialImpressionAsync() => Task.CompletedTask;
            /// <summary>
            /// Purchase and close impressions throw, so the test fails if the open-and-close path
            /// sends either.
            /// </summary>
            public Task<PiggyImpressionResponseDto> SendPurchaseImpressionAsync() => throw new NotSupportedException();
            public Task<PiggyImpressionResponseDto> SendCloseImpressionAsync() => throw new NotSupportedException();
        }

        /// <summary>The main popup as the player sees it; the player closes it once it is shown.</summary>
        private class MainPopup : Popup<Unit>, IPiggyMainPopup
        {
            /// <summary>
            /// Every model passed to SetData, in order; the test expects exactly one.
            /// </summary>
            public readonly List<PiggyInfoModel> Shown = new List<PiggyInfoModel>();

            /// <summary>
            /// Both the popup's root and its pages container are fresh nodes of the same game.
            /// </summary>
            public MainPopup(Game game) : base(new ContainerNode(game), null)
            {
                PagesContainer = new ContainerNode(game);
            }

            public ContainerNode PagesContainer { get; }
            public Task OpenInfoAsync() => Task.CompletedTask;
            public Task DelayInfoAsync() => Task.CompletedTask;
            public Task CloseInfoAsync() => Task.CompletedTask;
            public void SetData(PiggyInfoModel data) => Shown.Add(data);
            /// <summary>
            /// Subscriptions to the interface's Shown event are accepted but not kept, so it never
            /// fires.
            /// </summary>
            event Action IPiggyMainPopup.Shown { add { } remove { } }
            /// <summary>
            /// Never raised here, so the info pages are never opened by a click.
            /// </summary>
            public event Action InfoButtonClicked;
            public void SetBreakButton(IPiggyBreakButtonView button) { }
            public void RemoveBreakButton(IPiggyBreakButtonView button) { }
            /// <summary>
            /// Closes with Unit.Nothing as soon as it is shown, so opening the popup finishes
            /// without any player input.
            /// </summary>
            protected override void OnShowed() => DoClose(Unit.Nothing);
        }

        /// <summary>
        /// An active piggy with the given credits, label x2 and the tutorial already seen.
        /// </summary>
        private static GetPiggyDataResponseDto Answer(int credits) => new GetPiggyDataResponseDto
        {
            piggyInfo = new PiggyDto { status = PiggyStatus.Active, credits_amount = credits, label = "x2", tutorialSeen = true },
            feature = new FeatureDto()
        };

        [Fact]
        public async Task Open_piggy_shows_the_piggy_state_of_the_piggy_servers_answer()
        {
            var game = new AgeGateTests.TestGame();
            var server = new Server();
            // Queued in request order: 350 for the session's first fetch and 500 for the fetch the
            // popup makes while opening.
            server.Answers.Enqueue(Answer(350));
            server.Answers.Enqueue(Answer(500));
            var popup = new MainPopup(game);
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(),
                new MemoryStream(Encoding.UTF8.GetBytes("piggy:\n  enabled: true\n")));
            // Collects the first argument of each TriggerAsync call.
            var triggered = new List<object>();
            // Canvas shared by the root controller and the child controllers; it is added to the
            // game once the game is initialized.
            var canvas = new ContainerNode(game);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new PiggyModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<INetworkExecutionStrategyBuilder>(c =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.Register<LoadingMonitoringEventAggregator>();
                builder.RegisterInstance<Func<string, ITaskNodeExecutionObserver>>(name => Answers.Of<ITaskNodeExecutionObserver>());
                // The popup's neighbours: the piggy's package is at hand, nothing else has anything to do here.
                builder.RegisterInstance(Answers.Of<IDownloadRemoteResourceCommand>(("DownloadAsync", Task.FromResult(true))));
                builder.RegisterInstance(Answers.Of<IGameStateManager>(("WaitAndSetModalStateAsync",
                    Task.FromResult(new OperationResult<IDisposable>(new AgeGateTests.NoOverlay())))));
                builder.RegisterInstance(Answers.Of<IPiggyAnalytics>(("ReportPiggyCloseAsync", Task.FromResult<IOperationResult>(OperationResult.Completed))));
                // Records the triggering parameter and reports success, so the closing flow goes
                // on as if the trigger had been handled.
                builder.RegisterInstance(Answers.Of<IFeaturedTriggeringSystem>(("TriggerAsync", (Func<object[], object>) (args =>
                {
                    triggered.Add(args[0]);
                    return Task.FromResult(true);
                }))));
                // Returns a new FeatureModel for each Create call.
                builder.RegisterInstance(Answers.Of<IFeatureFactory>(("Create", (Func<object[], object>) (args => new FeatureModel()))));
                builder.RegisterInstance(Answers.Of<IFeaturedSystemRepository>());
                builder.RegisterInstance(Answers.Of<ISessionUpdateService>());
                builder.RegisterInstance(Answers.Of<IRewardConverter>());
                builder.RegisterInstance(Answers.Of<IRewardsRepository>());
                builder.RegisterInstance(Answers.Of<IOneRewardService>());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.Build();

                // Everything resolved from here on comes from this scope, which adds the piggy
                // API, views and controller factories on top of the root container.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.RegisterInstance<IPiggyApi>(server);
                    // Hands back the one MainPopup instance, so its Shown list is what the test
                    // reads afterwards.
                    b.RegisterInstance(Answers.Of<IPiggyViewsFactory>(("CreateMainPopupAsync", Task.FromResult(new OperationResult<IPiggyMainPopup>(popup)))));
                    // The popup's info pages and break button run as plain child controllers.
                    b.RegisterDelegate(c =>
                    {
                        var factory = c.Resolve<IControllerFactory>();
                        // Both child factories share this delegate: each call builds a Root
                        // controller on the shared canvas, using the view context of the parent
                        // passed as the first argument.
                        Func<object[], object> child = args =>
                        {
                            return Task.FromResult(new OperationResult<ControllerBase>(
                                factory.CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(((ControllerBase) args[0]).ViewContext).Build()));
                        };
                        return Answers.Of<IPiggyMainPopupControllersFactory>(("CreateInfoPagesControllerAsync", child), ("CreateBreakButtonControllerAsync", child));
                    });
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    game.Initialize();
                    game.AddComponent(canvas);
                    // Thread checks are bound to the current thread, so the whole opening has to
                    // run here; navigation starts empty.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    // The root is started before the launch so it can act as a running parent for
                    // the popup.
                    root.Start();

                    // The session's first piggy answer makes the piggy available; the map panel then opens it on OpenPiggyEvent.
                    var launcher = scope.Resolve<IMapPanelFeatureLauncher>();
                    // Consumes the first queued answer (350); the condition check that follows
                    // depends on this fetch having completed.
                    Assert.True((await scope.Resolve<IGetPiggyDataCommand>().ExecuteSilentAsync(CancellationToken.None)).IsCompleted);
                    Assert.True(launcher.CheckConditions(OpenPiggyEvent.Instance, out _));
                    var opening = launcher.LaunchAsync(OpenPiggyEvent.Instance, new MapPanelFeatureLaunchContext { Parent = root, ViewContext = viewContext });
                    // The launch is not awaited directly. The game is ticked until the task
                    // finishes, and the task is then awaited so that any exception it holds is
                    // rethrown.
                    await AgeGateTests.TickUntil(game, () => opening.IsCompleted);

                    Assert.True(opening.IsCompleted);
                    await opening;
                }
            }

            // The popup asked the server again and shows that answer's piggy.
            Assert.Empty(server.Answers);
            var shown = Assert.Single(popup.Shown);
            Assert.Equal(PiggyStatus.Active, shown.Status);
            // 500, not 350: the popup shows the fresh answer rather than the session's first one.
            Assert.Equal(500, shown.CreditsAmount);
            Assert.Equal("x2", shown.Label);
            // Closing the popup triggers the featured system exactly once, with PiggyClosed.
            Assert.Equal(PredefinedTriggeringParams.PiggyClosed, Assert.Single(triggered));
        }
    }
}
