/*
 * Plays one scratch-card round through the real scratch-cards modules. It starts from the save-up
 * controller factory and ends when the main popup closes, using a stub server and stub views that
 * click through on their own. The main popup picks card 1 once shown, the card view reveals
 * everything on the next frame, the summary closes once shown, and the main popup closes when
 * selection is enabled again. The test then checks which card the server was asked to spend, how
 * many tiles the card got, the spend model the summary was built from, and the reward ids passed
 * to the rewards handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Feed;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.ScratchCards.Communication;
using BB.Features.ScratchCards.Composition;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap;
using BB.Features.ScratchCards.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Newtonsoft.Json;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class ScratchCardsTests
    {
        /// <summary>
        /// Serves fixed get-data and spend answers and records the card number of the last spend.
        /// </summary>
        private class Server : IScratchCardsApi
        {
            public ScratchCardsGetDataResponse Data;
            public ScratchCardsSpendResponse Spend;
            public int Scratched;
            public Task<ScratchCardsGetDataResponse> GetDataAsync(int challengeId, bool ignoreFeatures = false) => Task.FromResult(Data);
            /// <summary>
            /// The card number the game asks to spend is kept for the final assert, which expects
            /// 1, the card the main view picks.
            /// </summary>
            public Task<ScratchCardsSpendResponse> SpendAsync(int challengeId, int cardNumber) { Scratched = cardNumber; return Task.FromResult(Spend); }
            public Task SendTutorialImpressionAsync(int challengeId) => Task.CompletedTask;
            public Task<ScratchCardsCloseResponse> ProcessCloseGameAsync(int challengeId) => Task.FromResult(new ScratchCardsCloseResponse());
        }

        /// <summary>The game's popup: the player picks the first card once it is shown, and closes it once it can pick again.</summary>
        private class MainView : Popup<Unit>, IScratchCardsMainView
        {
            public MainView(Game game) : base(new ContainerNode(game), null)
            {
                FramePulse = game.FramePulse;
                MiniGameContainer = new ContainerNode(game);
                // Raises the selection of card number 1 as soon as the popup is shown. The
                // null-conditional skips the raise when nothing has subscribed yet.
                WaitUntilShowedAsync().ContinueWith(_ => MiniGameSelected?.Invoke(1), TaskContinuationOptions.ExecuteSynchronously);
            }

            public event Action Shown, FadeClicked, InfoButtonClicked, LootTablesButtonClicked, MapButtonClicked;
            public event Action<int> MiniGameSelected;
            public IFramePulse FramePulse { get; }
            /// <summary>
            /// One card game on offer, matching the single reveal card in the server's data.
            /// </summary>
            public int GamesCount => 1;
            public ContainerNode MiniGameContainer { get; }
            public IReadOnlyList<ContainerNode> LootTableContainers => Array.Empty<ContainerNode>();
            public IProgressMapComponent ProgressMapComponent => null;
            /// <summary>
            /// The dashboard is an empty answer stub.
            /// </summary>
            public IScratchCardsDashboardComponent DashboardComponent { get; } = Answers.Of<IScratchCardsDashboardComponent>();
            /// <summary>
            /// Only a true value does anything: it closes the popup with Unit, so the main popup's
            /// result completes and the controller can finish. A false value is ignored.
            /// </summary>
            public bool SelectionEnabled { set { if (value) DoClose(Unit.Nothing); } }
            public void ConfigureView(int progressDurationMs, int milestoneStepDelayMs) { }
            public void SetNotEnoughPointsToolTip(IScratchCardsNotEnoughPointsToolTip toolTip) { }
            public void SetBalance(int balance) { }
            public void SetData(ScratchCardsModel model) { }
            public void SetSelectionData(ScratchCardsModel model) { }
            public void AnimateMiniGameSelection() { }
            public void ToggleFade(bool show) { }
            public void Reset() { }
            public void SnowNotEnoughPointsToolTip(int cardNumber, int amount) { }
            public void BackgroundSoundPlay() { }
            public void BackgroundSoundStop() { }
            public Task PlayProgressAnimationAsync(int index, int endRoundProgressValue, int endLevelProgressValue) => Task.CompletedTask;
            public Task PlaySwitchMapAnimationAsync() => Task.CompletedTask;
            public Task AnimateSetDashboardDataAsync(ScratchCardsDataModel gameData, CancellationToken cancellationToken) => Task.CompletedTask;
            public Task AnimateSetProgressMapDataAsync(ScratchCardsModel data, CancellationToken cancellationToken) => Task.CompletedTask;
        }

        /// <summary>The card to scratch: the player reveals all of it on the frame after it is shown (flash scratch).</summary>
        private class CardView : UiControl, IScratchCardsSubGameMiniGameView
        {
            private readonly Game _game;

            public CardView(Game game) : base(new ContainerNode(game), null)
            {
                _game = game;
                LootTableContainer = new ContainerNode(game);
            }

            public event Action TileRevealed;
            public event Action RevealAllClicked;
            /// <summary>
            /// The toggle reports flash scratch as on, so the round goes through reveal-all instead
            /// of tile-by-tile scratching.
            /// </summary>
            public IScratchCardsSubGameMiniGameToggleComponent FlashToggleComponent { get; } =
                Answers.Of<IScratchCardsSubGameMiniGameToggleComponent>(("IsFlashScratch", true));
            public ContainerNode LootTableContainer { get; }
            public int Tiles;
            /// <summary>
            /// Keeps only the tile count. The test expects 3, one per tile in the spend answer.
            /// </summary>
            public void SetTiles(IReadOnlyList<IScratchCardsTileRewardView> tiles) => Tiles = tiles.Count;
            public void DisableRevealButton() { }
            public Task RevealAllTilesAsync(CancellationToken cancellationToken) => Task.CompletedTask;
            public Task PlayWinItemsAsync(ScratchCardsSummaryItemModel model) => Task.CompletedTask;
            public void SetData(ScratchCardsSpendModel model) { }
            public void ConfigureView(int revealDelayMs) { }
            public void SetSoundsView(IScratchCardsSoundsView soundsView) { }

            /// <summary>
            /// Waits one frame after showing before clicking reveal-all, so the click happens while
            /// the game is being ticked.
            /// </summary>
            public void Show()
            {
                // The variable is set to null first so the lambda can refer to itself when
                // unsubscribing.
                Action<float> scratch = null;
                // Unsubscribes before raising RevealAllClicked, so the click happens once, on the
                // first frame pulse after Show.
                scratch = _ => { _game.FramePulse.FramePulsate -= scratch; RevealAllClicked?.Invoke(); };
                _game.FramePulse.FramePulsate += scratch;
            }
        }

        /// <summary>The card's summary popup; the player closes it once it is shown.</summary>
        private class Summary : Popup<Unit>, IScratchCardsSubGameSummaryView
        {
            /// <summary>
            /// Closes with Unit as soon as it is shown, which lets the round go on to the rewards.
            /// </summary>
            public Summary(Game game) : base(new ContainerNode(game), null) =>
                WaitUntilShowedAsync().ContinueWith(_ => DoClose(Unit.Nothing), TaskContinuationOptions.ExecuteSynchronously);

            public void SetRewards(IReadOnlyList<IScratchCardsSubGameSummaryItemView> items, string totalAmount,
                IReadOnlyList<IScratchCardsSubGameSummaryAdditionalItemView> additionalItems) { }
        }

        /// <summary>
        /// Shared game data for both answers, written with unquoted names and single quotes, which
        /// Json.NET reads. The balance of 200 covers the card's price of 50.
        /// </summary>
        private const string GameData = @"{ balance: 200, theme_id: 1, tutorial_seen: true, progression: {
            round: { number: 1, progress: 10 }, level: { number: 1, progress: 10 }, completed_count: 0,
            milestones: [{ map_position: 50, is_active: true, rewards: [], progress_bar_rewards: [] }] } }";

        [Fact]
        public async Task Scratching_a_card_shows_the_reward_the_server_answers()
        {
            var game = new AgeGateTests.TestGame();
            // Both answers carry save_up_id 3, the id the controller is created with below.
            var server = new Server
            {
                Data = JsonConvert.DeserializeObject<ScratchCardsGetDataResponse>(@"{ save_up_id: 3, status: 'Success', rotation_rewards: [],
                    reveal_cards: [{ card_id: 1, title: 'card', type: 1, price: 50, promo_badge: { rewards: [] }, pay_table: [], max_win: [] }],
                    game_data: " + GameData + " }"),
                Spend = JsonConvert.DeserializeObject<ScratchCardsSpendResponse>(@"{ save_up_id: 3, game_template_id: 1, status: 'Success', card_index: 1,
                    tiles: [{ type: 'coins' }, { type: 'coins' }, { type: 'coins' }], pay_table: [],
                    outcome: [{ entities: [{ type: 'coins' }, { type: 'coins' }, { type: 'coins' }],
                        rewards_view: [{ type_id: 'Coins', amount: 500 }], rewards: { current: [{ type_id: 'Coins', amount: 500 }] } }],
                    progressive_rewards: { rewards_view: [], rewards: [], bcs_widget_rewards: { current_rewards: [], final_rewards: [] } },
                    rewards: [{ type_id: 'Credits', amount: 2 }], game_data: " + GameData + " }")
            };
            var main = new MainView(game);
            var card = new CardView(game);
            // Set by the summary factory stub to the spend model the summary is built from.
            ScratchCardsSpendModel summarized = null;
            // Each entry is the id array one rewards-handler call received.
            var handled = new List<long[]>();

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ScratchCardsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance<IScratchCardsApi>(server);
                builder.RegisterInstance(Answers.Of<IScratchCardsViewsFactory>(
                    ("CreateMainPopupAsync", Task.FromResult(new OperationResult<IScratchCardsMainView>(main))),
                    ("CreateSubGameAsync", Task.FromResult(new OperationResult<IScratchCardsSubGameMiniGameView>(card))),
                    ("CreateTileRewardAsync", Task.FromResult(new OperationResult<IScratchCardsTileRewardView>(Answers.Of<IScratchCardsTileRewardView>()))),
                    ("CreateLootTableAsync", Task.FromResult(new OperationResult<IScratchCardsLootTableView>(
                        Answers.Of<IScratchCardsLootTableView>(("Content", new ContainerNode(game)))))),
                    ("CreateSubGameSummaryViewAsync", (Func<object[], object>)(call =>
                    {
                        summarized = (ScratchCardsSpendModel)call[1];
                        return Task.FromResult(new OperationResult<IScratchCardsSubGameSummaryView>(new Summary(game)));
                    })),
                    ("GetMainConfigAsync", Task.FromResult(ScratchCardsConfig.Default))));
                // Records the second argument of each HandleAsync call as the claimed ids and
                // finishes at once, so claiming never waits.
                builder.RegisterInstance(Answers.Of<IRewardsHandler>(("HandleAsync", (Func<object[], object>)(call =>
                {
                    handled.Add((long[])call[1]);
                    return Task.CompletedTask;
                }))));
                // The network strategy builder is built with null dependencies and no error
                // converters.
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterInstance<IFeaturedDocksBadgeDataRepository>(new FeaturedDocksBadgeDataRepository(new CurrentThreadEnvironment()));
                builder.RegisterInstance(new AuthenticatedSession(default, false, default, default, false, false, false, false, false, false, false, false));
                builder.RegisterInstance(Answers.Of<ScratchCards.Analytics.IScratchCardsAnalytics>());
                builder.RegisterInstance(Answers.Of<IFeatureFactory>());
                builder.RegisterInstance(Answers.Of<IFeaturedTriggeringSystem>());
                builder.RegisterInstance(Answers.Of<IFeedpostSharingCommand>());
                builder.RegisterInstance(Answers.Of<ISetupRewardsComponentCommand>());
                builder.RegisterInstance(Answers.Of<IRewardViewFactory>());
                builder.RegisterInstance(Answers.Of<IRewardDescriptionTextCreator>());
                builder.RegisterInstance(Answers.Of<IDelayService>());
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.Build();

                // The game scope is opened inside the signed-in scope. The meta module and the
                // popup and controller commands live only in the inner scope.
                using (var session = container.OpenScope("Authenticated", b => { }))
                using (var scope = session.OpenScope("ScratchCardsGame.Scope", b =>
                {
                    new ScratchCardsMetaModule().Load(b);
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // Creates the save-up game for id 3 as if opened from the featured dock.
                    var created = await scope.Resolve<ISaveUpControllerFactory>().CreateAsync(new SaveUpData(3), SaveUpGameSource.FeaturedDock, viewContext, CancellationToken.None);
                    // Runs the created controller under the root and removes it once it finishes.
                    // The task is not awaited until the frames below have driven the round.
                    var running = scope.Resolve<ICreateControllerCommand>().AddAndRemoveControllerAsync(root, created.Result, CancellationToken.None);
                    // Ticks frames so the popups show, the card's one-frame reveal fires, and the
                    // round reaches the point where selection is enabled again.
                    await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                    Assert.True(running.IsCompleted);
                    // Both the task and the result it returns must report completion.
                    Assert.True((await running).IsCompleted);
                }
            }

            Assert.Equal(1, server.Scratched);
            Assert.Equal(3, card.Tiles);
            // Single throws unless there is exactly one outcome with exactly one current reward,
            // here 500 coins.
            var won = summarized.Outcome.Single().CurrentRewards.Single();
            Assert.Equal((RewardType.Coins, 500L), (won.Type, won.Amount));
            // The handler was called twice, in this order: first with the outcome's current reward
            // id, then with the id of the spend's top-level reward.
            Assert.Equal(new[] { new[] { server.Spend.outcome[0].rewards.current[0].Id }, new[] { server.Spend.rewards[0].Id } }, handled);
        }
    }
}
