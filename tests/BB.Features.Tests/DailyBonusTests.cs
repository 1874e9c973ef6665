/*
 * Runs the daily bonus popup from its open command to the updated balance in a real container. It
 * loads the daily bonus, rewards and showing-behavior modules. The game, session, event stream and
 * the credit and coin dispatchers are real; the remaining collaborators come from Answers stubs.
 * The server stub and the two views script the player's path: showing the collect tab presses
 * Collect at once, and the redeem answer hands its 250-credit reward to the rewards collector.
 * Signed-in services are added when the "Authenticated" scope is opened after Build. The test
 * ticks the game until the open command finishes, then checks the redeem count, the animation
 * count, the balance and the bonus state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Analytics.AppSee;
using BB.Features.BlitzyFortune.Commands;
using BB.Features.BlitzyFortune.Common;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Composition;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Commands;
using BB.Features.DailyBonus.Communication;
using BB.Features.DailyBonus.Communication.Dto;
using BB.Features.DailyBonus.Communication.Model;
using BB.Features.DailyBonus.Composition;
using BB.Features.DailyBonus.Models;
using BB.Features.DailyBonus.Views;
using BB.Features.DailyWheel;
using BB.Features.DailyWheel.Communication.Models;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Ftue.Analytics;
using BB.Features.GameStates;
using BB.Features.LoadingMonitoring;
using BB.Features.Models.Rewards;
using BB.Features.OneReward;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Utils;
using BB.Features.Rewards.Composition;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.Coins;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Models;
using BB.Features.VisitAnimator;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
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
    public class DailyBonusTests
    {
        /// <summary>The daily bonus server. As the game's request conveyor does, it hands each answer's rewards to the rewards collector.</summary>
        private class Server : IDailyBonusApi
        {
            /// <summary>
            /// Must be set before the first redeem; the test takes it from the signed-in scope
            /// right after opening it.
            /// </summary>
            public IRequestCollector<RewardDto> Rewards;
            public RedeemFreeCreditsResponse Redeem;
            /// <summary>
            /// Number of redeem calls; the test expects exactly one.
            /// </summary>
            public int Redeemed;

            public Task<RedeemFreeCreditsResponse> RedeemFreeCreditsAsync()
            {
                Redeemed++;
                // The reward reaches the collector before the caller sees the answer, so it has
                // been collected by the time the flow continues.
                Rewards.Collect(Redeem);
                return Task.FromResult(Redeem);
            }

            /// <summary>
            /// Empty credits and coins arrays give the info request an answer with nothing listed,
            /// rather than null arrays.
            /// </summary>
            public Task<GetInfoResponse> GetInfoAsync() =>
                Task.FromResult(new GetInfoResponse { credits = Array.Empty<DailyBonusInfoDto>(), coins = Array.Empty<DailyBonusInfoDto>() });
            public Task<WheelResponse> GetWheelAsync() => Task.FromResult(new WheelResponse());
            /// <summary>
            /// Spinning and offering a paid wheel are not on this path; reaching either would fault
            /// the opening task.
            /// </summary>
            public Task<SpinResponse> SpinAsync(string hash, IReadOnlyDictionary<string, string> serverInstrumentationData, int flowType) => throw new NotSupportedException();
            public Task<WheelResponse> GetProposeToBuyWheelAsync() => throw new NotSupportedException();
            public Task SendChangeTierAnimationSeenRequestAsync() => Task.CompletedTask;
        }

        /// <summary>The popup's window; it stays open until the controller closes it.</summary>
        private class PopupView : Popup<Unit>, IDailyBonusPopupView
        {
            /// <summary>
            /// The base and the content holder each get their own fresh node on the test game.
            /// </summary>
            public PopupView(Game game) : base(new ContainerNode(game), null) => ContentHolder = new ContainerNode(game);
            public ContainerNode ContentHolder { get; }
            /// <summary>
            /// Every transition completes at once, so the popup's flow never waits on an animation.
            /// </summary>
            public Task ShowCollectAsync() => Task.CompletedTask;
            public Task ShowWheelAsync() => Task.CompletedTask;
            public Task ShowPaidWheelAsync() => Task.CompletedTask;
            public Task WheelToPaidWheelTransitionAsync() => Task.CompletedTask;
            public Task HideAsync() => Task.CompletedTask;
            public void WithoutCloseButton() { }
            public void WithCloseButton() { }
        }

        /// <summary>The collect tab as the player uses it: once shown, the player presses Collect; the credits fly in its animation.</summary>
        private class CollectView : UiControl, IDailyBonusCollectView
        {
            /// <summary>
            /// Number of collect animations played; the test expects one.
            /// </summary>
            public int Collected;

            public CollectView(Game game) : base(new ContainerNode(game), null) { }
            public event Action CollectClicked;
            public event Action InfoClicked;
            public event Action CreditsFly;
            public event Action CoinsFly;
            public IDailyBonusStatisticsViewComponent InfoTable => null;
            public IDailyBonusCollectView WithCredits(long credits) => this;
            public IDailyBonusCollectView WithCoins(long coins) => this;
            public Task ShowAsync()
            {
                // Showing the tab raises CollectClicked synchronously. The event has no default
                // delegate, so a handler must be subscribed before ShowAsync is called.
                CollectClicked();
                return Task.CompletedTask;
            }
            public Task HideAsync() => Task.CompletedTask;
            public Task PlayCollectAnimationAsync()
            {
                // Counts the animation, then raises both fly events in turn, as the real tab does
                // while its credits fly.
                Collected++;
                CreditsFly();
                CoinsFly();
                return Task.CompletedTask;
            }
            public void ShowFtuePointer() { }
            public void HideFtuePointer() { }
            public Task FlyCoinsRewardAnimationAsync(IFlyRewardView view, AbstractNode target, ContainerNode flyCanvas, CancellationToken token) => Task.CompletedTask;
            public Task FlyCreditsRewardAnimationAsync(IFlyRewardView view, AbstractNode target, ContainerNode flyCanvas, CancellationToken token) => Task.CompletedTask;
            public void SetScrollableLayout() { }
            public void ToggleInfoWindow() { }
        }

        [Fact]
        public async Task Collecting_the_days_bonus_takes_the_servers_answer_into_the_players_balance()
        {
            var game = new AgeGateTests.TestGame();
            // One credits reward of 250 for the daily credits event, a next date 20 hours ahead
            // and the current timestamp.
            var server = new Server
            {
                Redeem = new RedeemFreeCreditsResponse
                {
                    rewards = new[] { new RewardDto { type_id = RewardType.Credits, event_id = RewardEvent.DailyCredits, amount = 250 } },
                    next_date = DateTimeOffset.UtcNow.AddHours(20).ToUnixTimeSeconds(),
                    Timestamp = Time.Now
                }
            };
            // The bonus starts ready to collect, and the balance starts at 1000, so a 250 reward
            // should leave 1250.
            var session = new GameSession
            {
                DailyBonus = new DailyBonusModel { State = DailyBonusState.ReadyToCollect },
                UserInventory = new UserInventoryModel { Credits = 1000 }
            };
            var popup = new PopupView(game);
            var collectView = new CollectView(game);
            // A real event stream, so the view context below can use it; its other arguments are
            // null and its settings are defaults.
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new DailyBonusModule().Load(builder);
                new RewardsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(session);
                builder.RegisterInstance<IEventStream>(events);
                builder.RegisterInstance<ISceneHolder>(new SceneHolder());
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<INetworkExecutionStrategyBuilder>(c =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.Register<LoadingMonitoringEventAggregator>();
                // The player's balance as the game keeps it: the credits and coins dispatchers of the user's inventory.
                builder.Register<CreditsUpdateProcessor>().As<ICreditsEventDispatcher>();
                builder.Register<CoinsUpdateProcessor>().As<ICoinsEventDispatcher>();
                // The user-info dispatcher answers Credits and Coins with the two real dispatchers
                // registered above, so balance updates run through them.
                builder.RegisterDelegate(c => Answers.Of<IUserInfoEventDispatcher>(
                    ("Credits", c.Resolve<ICreditsEventDispatcher>()), ("Coins", c.Resolve<ICoinsEventDispatcher>())));
                builder.RegisterInstance(Answers.Of<IThreadGuard>());
                builder.RegisterInstance(Answers.Of<BB.Features.StyleUi.IStyleUiConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.GradualUnlock.Infrastructure.IGradualUnlockConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.GameLinks.IGameLinkActionConverter>());
                // The popup's bundles are at hand; its neighbours have nothing to do here.
                builder.RegisterInstance(Answers.Of<IDailyBonusPathProvider>(("DailyBonusPopupPath", "db/window.object"),
                    ("CollecViewPath", "db/daily_bonus.object"), ("WheelViewPath", "dw/daily_wheel.object"), ("WheelFireworksPath", "dw/fireworks.object")));
                // Downloading the popup's bundle succeeds, and creating the resource yields the
                // test's popup view.
                builder.RegisterInstance(Answers.Of<IDownloadRemoteResourceCommand>(("DownloadAsync", Task.FromResult(true))));
                builder.RegisterInstance(Answers.Of<ICreateResourceCommand>(("ExecuteAsync", Task.FromResult(new OperationResult<IDailyBonusPopupView>(popup)))));
                // Entering the modal state yields a disposable that does nothing.
                builder.RegisterInstance(Answers.Of<IGameStateManager>(("WaitAndSetModalStateAsync",
                    Task.FromResult(new OperationResult<IDisposable>(new AgeGateTests.NoOverlay())))));
                // The scripted collect tab is registered as the real instance, so the controller
                // drives the one the test inspects.
                builder.RegisterInstance<IDailyBonusCollectView>(collectView);
                builder.RegisterInstance(Answers.Of<IDailyBonusCollectViewConfigurator>());
                builder.RegisterInstance(Answers.Of<IDailyBonusTutorialStateResolver>());
                builder.RegisterInstance(Answers.Of<IVisitAnimator<ICoinsWidgetView>>());
                builder.RegisterInstance(Answers.Of<IVisitAnimator<ICreditsWidgetView>>());
                builder.RegisterInstance(Answers.Of<IDailyBonusEventDispatcher>());
                builder.RegisterInstance(Answers.Of<ISessionUpdateService>());
                builder.RegisterInstance(Answers.Of<IFeatureFactory>());
                builder.RegisterInstance(Answers.Of<IDailyWheelSettings>());
                builder.RegisterInstance(Answers.Of<IOneRewardService>());
                builder.RegisterInstance(Answers.Of<IFtueAnalytics>());
                builder.RegisterInstance(Answers.Of<IAppSee>());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.RegisterInstance(Answers.Of<IBlitzyFortuneSettings>());
                builder.RegisterInstance(Answers.Of<IOpenBlitzyFortuneCommand>());
                // The scope below can only be opened from the built container.
                builder.Build();

                // The server, the popup command and the controller services are registered only in
                // the signed-in scope, as they are when a player is signed in.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.RegisterInstance<IDailyBonusApi>(server);
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    // Uses the scope's collector, the one resolved within that scope.
                    server.Rewards = scope.Resolve<IRequestCollector<RewardDto>>();
                    // The game must be initialized before the canvas is added to it as a
                    // component.
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The thread guard checks against the current thread, the one the test ticks
                    // the game on.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    // The root is built with the canvas and view context and started, so it can
                    // act as the parent controller of the popup.
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();

                    // Nothing runs without ticks; the command's task completes only as the game is
                    // ticked.
                    var opening = scope.Resolve<IOpenDailyBonusCommand>().ExecuteAsync(root, "test");
                    // Ticks the game until the opening task completes. The assert catches a tick
                    // loop that gave up early, and awaiting rethrows any fault of the flow.
                    await AgeGateTests.TickUntil(game, () => opening.IsCompleted);

                    Assert.True(opening.IsCompleted);
                    await opening;
                }
            }

            // These run after the scope and container are disposed; the session, views and server
            // are the test's own objects, so they can still be read.
            Assert.Equal(1, server.Redeemed);
            Assert.Equal(1, collectView.Collected);
            // 1000 starting credits plus the 250 from the answer.
            Assert.Equal(1250, session.UserInventory.Credits);
            // No wheel came with the answer: the bonus cools down until the answer's next date.
            Assert.Equal(DailyBonusState.CoolingDown, session.DailyBonus.State);
            // A cooling-down bonus is not available to collect again.
            Assert.False(session.DailyBonus.Available);
        }
    }
}
