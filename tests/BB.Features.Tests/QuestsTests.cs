/*
 * Tests the quests feature: the quest badge view on a hand-built scene, and the daily tab of the
 * quests screen fed by a stub server's answer through QuestsScreenController. The Screen class
 * serves as both views factory and popup view, and closes itself as soon as it is shown so the
 * controller's task can complete. The DailyTab class records the table and reset time the
 * controller gives it. The Badge helper builds the node tree that QuestBadgeView looks up by id,
 * and a touch translator subclass lets taps be raised directly.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Badges.Views;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.Quests.Models;
using BB.Features.QuestsV2.Composition;
using BB.Features.QuestsV2.QuestsScreen;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Communication.Contract;
using BB.Features.QuestsV2.QuestsScreen.Communication.Dtos;
using BB.Features.QuestsV2.QuestsScreen.Composition;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Features.StyleUi;
using BB.UI.ShowingBehavior;
using BB.Utils;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class QuestsTests
    {
        /// <summary>The server's answer to the daily tab call.</summary>
        private class Server : IQuestsScreenApi
        {
            /// <summary>
            /// Returned as is by GetDailyTabDataAsync; the test sets it before the call.
            /// </summary>
            public DailyTabDataResponseDto Answer;
            public Task<ScreenViewConfigResponseDto> GetScreenViewConfigAsync(CancellationToken token) => throw new NotSupportedException();
            public Task<DailyTabDataResponseDto> GetDailyTabDataAsync(CancellationToken token) => Task.FromResult(Answer);
        }

        /// <summary>The daily tab as the player sees it; its scene is not part of the game's code.</summary>
        private class DailyTab : IDailyTabComponent, IResetTimerComponent
        {
            /// <summary>
            /// The model last given through SetupTableComponent; the test reads the column count
            /// and tile data from it.
            /// </summary>
            public DailyQuestTilesTableModel Table;
            /// <summary>
            /// The reset time last passed to Start.
            /// </summary>
            public DateTime ResetTime;
            public event Action Elapsed;
            public IDailyQuestsTableComponent DailyQuestsTableComponent => null;
            /// <summary>
            /// Both timer properties return this object, so whichever timer is started last decides
            /// ResetTime.
            /// </summary>
            public IResetTimerComponent ResetTimerComponent => this;
            public IResetTimerComponent ResetCompletedQuestsTimerComponent => this;
            public void SetupTableComponent(DailyQuestTilesTableModel questTilesTableModel) => Table = questTilesTableModel;
            public void RemoveTableComponent() { }
            public void SetAllQuestsCompleted() { }
            public void SetQuestsSetupFailed() { }
            public void Start(DateTime resetTime) => ResetTime = resetTime;
            /// <summary>
            /// Stop raises Elapsed synchronously to any subscriber.
            /// </summary>
            public void Stop() => Elapsed?.Invoke();
            public void Dispose() { }
        }

        /// <summary>The quests popup; the player closes it once it is shown.</summary>
        private class Screen : Popup<QuestsScreenPopupResult>, IQuestsScreenView, IQuestsScreenViewsFactory
        {
            /// <summary>
            /// Starts at Reward, so the assert on Daily shows that the controller switched tabs.
            /// </summary>
            public QuestsScreenTab Tab = QuestsScreenTab.Reward;

            public Screen(Game game) : base(new ContainerNode(game), null)
            {
                // Closes with ClosedByUser once the popup has been shown; without this, the
                // controller's run would wait on the popup and the test's tick loop would not see
                // it finish.
                WaitUntilShowedAsync().ContinueWith(_ => DoClose(QuestsScreenPopupResult.ClosedByUser()));
            }

            /// <summary>
            /// Tab clicks are never raised: adding or removing handlers does nothing.
            /// </summary>
            public event Action DailyTabClicked { add { } remove { } }
            public event Action RewardTabClicked { add { } remove { } }
            /// <summary>
            /// One DailyTab for the screen's lifetime; the test casts it back to read what the
            /// controller set.
            /// </summary>
            public IDailyTabComponent DailyTabComponent { get; } = new DailyTab();
            public void SetTab(QuestsScreenTab tab) => Tab = tab;
            /// <summary>
            /// The factory hands back the screen itself as the screen view.
            /// </summary>
            public IQuestsScreenView CreateQuestScreenView() => this;
            public IDailyTileView CreateDailyTileView(QuestTileAssetModel tileAssetModel) => throw new NotSupportedException();
            public ViewFactoryFlow<IQuestsDataLoadingErrorPopup> GetDataLoadingErrorPopupViewFactoryFlow(CancellationToken token) => throw new NotSupportedException();
        }

        /// <summary>A service the screen's parts take but this job never calls (resources, errors).</summary>
        public class Unused : System.Reflection.DispatchProxy
        {
            /// <summary>
            /// DispatchProxy.Create builds a proxy of T whose every call lands in Invoke.
            /// </summary>
            public static T Of<T>() => Create<T, Unused>();
            /// <summary>
            /// Every call throws NotSupportedException carrying the method name, so a test that
            /// reaches one of these services fails naming the member.
            /// </summary>
            protected override object Invoke(System.Reflection.MethodInfo targetMethod, object[] args) => throw new NotSupportedException(targetMethod.Name);
        }

        /// <summary>The player's touches, as the shared touch translator reports them.</summary>
        private class Touches : Monosyne.Input.AbstractTouchTranslator
        {
            /// <summary>
            /// Raises one translated touch event at (x, y); the touch's other fields are fixed.
            /// </summary>
            public void Tap(float x, float y) => RaiseTranslated(new Monosyne.Events.TouchEvent(new Monosyne.Input.Touch(default, true, 0, new Vector2D(x, y), 0)));
        }

        /// <summary>A quest badge on the nodes of its scene; each rewards table it makes is an empty view.</summary>
        private static QuestBadgeView Badge(Game game, Touches touches, out ControlNode tip, out ContainerNode rewards)
        {
            // The tree has the ids the badge resolves: the tip with default and show states and
            // its reward_size and reward_ph children, and, inside badge, the quest_btn button with
            // its background states, progress bar and two texts.
            var root = new ContainerNode(game);
            root.AddChild(tip = new ControlNode(game) { Id = "tip" });
            tip.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("default"));
            tip.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("show"));
            tip.AddChild(new ContainerNode(game) { Id = "reward_size" });
            tip.AddChild(rewards = new ContainerNode(game) { Id = "reward_ph" });
            var button = new ButtonNode(game) { Id = "quest_btn" };
            button.AddChild(new ControlNode(game) { Id = "bg_states" });
            button.AddChild(new ProgressBarNode(game) { Id = "progress" });
            button.AddChild(new BitmapTextNode(game) { Id = "progress_txt" });
            button.AddChild(new MultilineBitmapTextNode(game) { Id = "badge_txt" });
            var badge = new ControlNode(game) { Id = "badge" };
            badge.AddChild(button);
            root.AddChild(badge);
            // Every Create call returns a new rewards table view with its own empty container, so
            // the number of reward_ph children shows how many tables were placed.
            var tables = TournamentsTests.Answers.Of<IRewardsTableViewFactory>(("Create", (Func<object[], object>)(_ =>
                TournamentsTests.Answers.Of<IRewardsTableView>(("Content", new ContainerNode(game))))));
            return new QuestBadgeView(root, null, touches, tables);
        }

        private static bool Shown(ControlNode tip) => tip.StateMachine.GetActiveStates().Any(s => s.Id == "show");

        [Fact]
        public void Quest_badge_closes_its_tip_on_a_tap_elsewhere_only_until_it_is_disposed()
        {
            var game = new AgeGateTests.TestGame();
            var touches = new Touches();
            var badge = Badge(game, touches, out var tip, out _);
            tip.StateMachine.SendEvent("show");
            // A tap the badge hears through the translator closes an open tip.
            touches.Tap(500, 500);
            Assert.False(Shown(tip));

            tip.StateMachine.SendEvent("show");
            // Dispose unhooks the badge from the touch translator, so the same tap after it leaves
            // the tip shown.
            badge.Dispose();
            touches.Tap(500, 500);
            Assert.True(Shown(tip));
        }

        [Fact]
        public void Quest_badge_given_data_again_shows_one_rewards_table()
        {
            var game = new AgeGateTests.TestGame();
            var badge = Badge(game, new Touches(), out _, out var rewards);
            // A quest with no rewards still gets one rewards table; setting the same data twice
            // must replace that table, not add a second one.
            var quest = new QuestModel { Title = "Daub 5", Progress = 1, ProgressGoal = 5, Rewards = new BB.Features.Models.Rewards.RewardModel[0] };
            badge.SetData(quest);
            badge.SetData(quest);
            Assert.Single(rewards.Children);
        }

        /// <summary>
        /// Marks a tile completed when current reaches or passes goal: (3, 5) stays open and (10,
        /// 10) is completed.
        /// </summary>
        private static DailyTileDto Tile(string id, int current, int goal) => new DailyTileDto
        {
            id = id, skin = "daily", isCompleted = current >= goal, progress = new TileProgressDto { current = current, goal = goal }
        };

        [Fact]
        public async Task Quests_screen_shows_the_players_daily_quests_and_their_progress_from_the_servers_answer()
        {
            var game = new AgeGateTests.TestGame();
            var server = new Server { Answer = new DailyTabDataResponseDto { dailyTab = new DailyTabDto
            {
                secondsToReset = 3600, tiles = new[] { Tile("q1", 3, 5), Tile("q2", 10, 10) }
            } } };
            // Made before the container so it can be registered as the views factory; its
            // self-closing is armed in the constructor.
            var screen = new Screen(game);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // The quests module in the root container, with real style and game link
                // converters built over null dependencies, and throwing proxies for resource
                // download, error handling and style preloading.
                new QuestsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterInstance<IStyleUiConverter>(new StyleUiConverter(null));
                builder.RegisterInstance<IGameLinkActionConverter>(new GameLinkActionConverter(null, null));
                builder.RegisterInstance(Unused.Of<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>());
                builder.RegisterInstance(Unused.Of<IErrorHandler>());
                builder.RegisterInstance(Unused.Of<IStyleUiPreloader>());
                builder.Build();

                // The quests screen's own scope, as OpenQuestsScreenCommand opens it.
                using (var scope = container.OpenScope("Quests.Scope", b =>
                {
                    // The scope's registrations: the meta module, the stub server, the screen as
                    // views factory, and the real popup and controller commands.
                    new QuestsScreenMetaModule().Load(b);
                    b.RegisterInstance<IQuestsScreenApi>(server);
                    b.RegisterInstance<IQuestsScreenViewsFactory>(screen);
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    // The daily data is fetched through the communication service first because
                    // its result seeds the controller's parameters; the returned operation result
                    // must be completed.
                    var daily = await scope.Resolve<IQuestsScreenCommunicationService>().GetDailyTabDataAsync(CancellationToken.None);
                    Assert.True(daily.IsCompleted);

                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // The controller opens on the daily tab with a data holder built from the
                    // fetched answer; its task finishes when the screen closes itself.
                    var running = scope.Resolve<ICreateControllerCommand>()
                        .CreateAndAddControllerAsync<QuestsScreenController, QuestsScreenController.Parameters, QuestsScreenPopupResult>(root,
                            new QuestsScreenController.Parameters(QuestsScreenTabsDataHolder.CreateForDailyTab(daily.Result), QuestsScreenTab.Daily),
                            viewContext: viewContext);
                    await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                    Assert.True(running.IsCompleted);
                    Assert.True((await running).IsCompleted);
                }
            }

            // Read after the scope is disposed, since the tab keeps what the controller gave it.
            var tab = (DailyTab)screen.DailyTabComponent;
            Assert.Equal(QuestsScreenTab.Daily, screen.Tab);
            // Two tiles give two columns, read back at index (0, 0) and (0, 1).
            Assert.Equal(2, tab.Table.ColumnsCount);
            var first = (DailyQuestTileViewModel)tab.Table.Data(new Monosyne.MVC.Index(0, 0));
            var second = (DailyQuestTileViewModel)tab.Table.Data(new Monosyne.MVC.Index(0, 1));
            // The tiles keep the server's progress and completion, in order: 3 of 5 open, 10 of 10
            // completed.
            Assert.Equal((3, 5, false), (first.TileProgressBarModel.Current, first.TileProgressBarModel.Goal, first.IsCompleted));
            Assert.Equal((10, 10, true), (second.TileProgressBarModel.Current, second.TileProgressBarModel.Goal, second.IsCompleted));
            // A secondsToReset of 3600 becomes a UTC reset time about an hour ahead; the
            // one-minute margins allow for time that passes during the test.
            Assert.InRange(tab.ResetTime - DateTime.UtcNow, TimeSpan.FromMinutes(59), TimeSpan.FromMinutes(61));
        }
    }
}
