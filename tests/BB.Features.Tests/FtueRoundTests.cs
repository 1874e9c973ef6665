/*
 * Plays the first tutorial round from start to end through FtueRoundModule, extended with the
 * room's sounds and paths. RoundScreen is the view the module resolves: it queues the cells marked
 * daubable and the cards whose bingo button is enabled, and tracks start, pause and end flags.
 * Shown hands the created screen back to the test. The test sets up round 1 from a JSON config and
 * starts FtueRoundController under a root. It then loops, posting daubs, bingos, a round end or a
 * ball call and ticking the game between steps. Finally it checks the balls announced, the daubed
 * cells and the summary totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.FtueRound;
using BB.Features.FtueRound.Composition;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Resources;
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

namespace BB.Features.Tests
{
    public class FtueRoundTests
    {
        /// <summary>
        /// The round screen as the player sees it (its scene is not part of the game's code): it calls balls while
        /// not paused, shows the cells the handlers make daubable and the bingo button they enable, and posts
        /// what the player does there.
        /// </summary>
        internal class RoundScreen : UiControl, IFtueRoundView
        {
            /// <summary>
            /// Filled by the round's calls to MarkCellReadyForDaub and EnableBingoButton, and
            /// drained by the test one entry per loop step.
            /// </summary>
            public readonly Queue<FtueCell> Daubable = new Queue<FtueCell>();
            public readonly Queue<FtueCard> BingoButtons = new Queue<FtueCard>();
            /// <summary>
            /// A set, so IsBingoButtonEnabled stays true for a card however often it was enabled,
            /// while BingoButtons gets one entry per call.
            /// </summary>
            private readonly HashSet<FtueCard> _enabled = new HashSet<FtueCard>();
            /// <summary>
            /// The test loop reads these flags to choose what to post next.
            /// </summary>
            public bool Started, Paused, Ended;

            public RoundScreen(Game game, Shown shown) : base(new ContainerNode(game), null)
            {
                // The container creates the screen, so the constructor stores the screen in the
                // shared Shown object to let the test reach it.
                shown.Screen = this;
            }

            /// <summary>
            /// Starts with an empty handler, so Post never invokes a null event when nothing has
            /// subscribed.
            /// </summary>
            public event Action<FtueEvent> EventPosted = e => { };
            public void Post(FtueEvent e) => EventPosted(e);

            public void Configure(FtueRoundModel roundModel) { }
            public bool IsMissedDaubsShown => false;
            public bool IsBingoPointerShown => false;
            public bool BallSoundsAllowed => true;
            public bool IsPowerupPointerActive => false;
            public bool IsBingoButtonEnabled(FtueCard card) => _enabled.Contains(card);
            public void EnableBingoButton(FtueCard card) { _enabled.Add(card); BingoButtons.Enqueue(card); }
            public void StartRound(IReadOnlyList<FtueCard> cards) => Started = true;
            public void EndRound() => Ended = true;
            public void PauseBalls() => Paused = true;
            public void ResumeBalls() => Paused = false;
            public void MarkCellReadyForDaub(FtueCell cell) => Daubable.Enqueue(cell);
            public void SetChestsCount(int chestsCount) { }
            public void ShowTip(FtueRequestingPauseTip tip) { }
            public void ShowTip(FtueAutoClosingTip tip) { }
            public void ShowDaubAlertTip(FtueDaubAlertTip tip, string daubAlertTime) { }
            public Task ContinueDaubAlertExplanationAsync(FtueBall ball) => Task.CompletedTask;
            public Task ShowWelcomeBackPopupAsync() => Task.CompletedTask;
            public void ShowShadowCard(FtueShadowCard shadowCard) { }
            public void ApplyCollectionItems(IReadOnlyList<FtueCard> cards) { }
            public void ApplyPowerup(IEnumerable<FtueCell> cells) { }
            public void ChargePowerup(FtuePowerups powerups) { }
            public void ReleasePowerup(FtuePowerups powerups) { }
            public void ApplyDoubleXp(int cellXpPrize) { }
            public void SetBingosLeft(int leftBingos) { }
            public void PlayBingoWithDelay(FtueCard card, int delay) { }
            public void CancelCardDelayedActions(FtueCard card) { }
            public void PostBingoPointerEventWithDelay(FtueCard card, int delay) { }
            public void ShowBingoPointer(FtueCard card) { }
            public void HideBingoPointer(FtueCard card) { }
            public void PostDaubAlertEventWithDelay(FtueCell cell, int delay) { }
            public void ShowDaubAlert(FtueCell cell) { }
            public void HideDaubAlerts(IEnumerable<FtueCell> cells) { }
            public void ShowPowerupPointerWithDelay(int delay) { }
            public void HidePowerupPointer() { }
            public void AllowBallSounds() { }
            public void ShowCollectionItemAchieved(FtueCard card) { }
            public Task AnimateShadowCardAsync(int durationMs) => Task.CompletedTask;
            // A flash of the pattern takes a while on the screen.
            public Task FlashPatternAsync(IEnumerable<FtueCell> cells, int delay, bool withCentralCell, CancellationToken token) =>
                Task.Delay(Math.Max(delay, 10), token).ContinueWith(_ => { });
        }

        /// <summary>
        /// Registered as a single instance, so the RoundScreen the container builds and the test
        /// share it.
        /// </summary>
        internal class Shown
        {
            public RoundScreen Screen;
        }

        /// <summary>The room's sounds: the balls it was asked to announce.</summary>
        private class RoomSounds : IFtueRoundSoundsPlayer
        {
            public readonly List<int> Balls = new List<int>();
            public void PlayBingoBallSound(int ballNumber) => Balls.Add(ballNumber);
            public void PlayWinBingoSound(int bingoPlace) { }
            public void PlayBingosLeftSound(int bingosLeft) { }
            public void PlayUpdateXpProgressSound() { }
            public IDisposable FadeRoomBackMusicModal(IFramePulse framePulse) => null;
        }

        private class RoomPaths : IFtueRoundPathResolver
        {
            /// <summary>
            /// Paths are built from the round id: round 1 gives ftue/round1 and ftue/round1/config.
            /// </summary>
            public string ResolveRoundConfigPath(int roundId) => "ftue/round" + roundId + "/config";
            public string ResolveRoundViewPath(int roundId) => "ftue/round" + roundId;
            public string ResolveRoundSummaryViewPath() => "ftue/summary";
        }

        /// <summary>The room extends the round module with its sounds and paths, as the game's rooms do.</summary>
        private class RoomRoundModule : FtueRoundModule
        {
            /// <summary>
            /// The base module is loaded first; then the room adds its sound player as one shared
            /// instance, which the test later resolves to read the balls, and its path resolver.
            /// </summary>
            public override void Load(ContainerBuilder builder)
            {
                base.Load(builder);
                builder.Register<IFtueRoundSoundsPlayer, RoomSounds>().SingleInstance();
                builder.Register<IFtueRoundPathResolver, RoomPaths>();
            }
        }


        // One card: row 1 is 1..5, the cell of number 3 holds coins; the balls complete that row.
        private const string RoundConfig = @"{
            isFirstRound: true, cellCoinsPrize: 10, cellXpPrize: 2, roundCards: 1,
            cards: [{ numbers: [1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24], chests: [], coins: [3], powerups: [], collectionItemId: 0 }],
            balls: [1, 7, 2, 3, 4, 5],
            powerups: { powerupDaubCount: 3, items: [] },
            roundSummary: { chestsRewards: [], collectionItems: [] },
            bingoRewards: [{ coins: 100, credits: 1, xp: 50 }],
            players: [{ type: 'user', state: 'user' }]
        }";

        [Fact]
        public async Task Tutorial_round_is_played_by_the_players_daubs_to_its_bingo_and_ends_with_the_totals_its_summary_shows()
        {
            var game = new AgeGateTests.TestGame();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new RoomRoundModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                var shown = new Shown();
                builder.RegisterInstance(shown);
                builder.RegisterInstance<Game>(game);
                // ExternallyOwned keeps the container from disposing the screen the test reads.
                builder.Register<IFtueRoundView, RoundScreen>().ExternallyOwned();
                builder.RegisterDelegate<ICreateResourceCommand>(c => new LevelUpTests.ContainerResources(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.RegisterInstance(TournamentsTests.Answers.Refusing<IFtueAnalytics>());
                builder.RegisterInstance(TournamentsTests.Answers.Refusing<IFtueInfoFacade>());
                builder.Build();

                game.Initialize();
                var canvas = new ContainerNode(game);
                game.AddComponent(canvas);
                var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                    new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                    container.Resolve<IShowingBehaviorManager>());
                var root = container.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                root.Start();

                var infoProvider = container.Resolve<IFtueRoundInfoProvider>();
                // Round 1 is set up from RoundConfig before the controller is created.
                infoProvider.SetupRound(1, JsonConvert.DeserializeObject<FtueRoundConfig>(RoundConfig));
                // Not awaited yet: the task completes only when the round ends, and the loop below
                // drives the round there.
                var round = container.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<FtueRoundController, Unit>(root, canvas: canvas);
                // Shown.Screen is already set here, so the screen was built and the round started
                // before the pending task was returned.
                var screen = shown.Screen;
                Assert.Contains(screen.Content, canvas.Children);
                Assert.True(screen.Started);

                // The player daubs each cell the called balls make daubable, then presses the bingo button.
                var roundEndedPosted = false;
                var started = DateTime.UtcNow;
                // Ten seconds bound the loop, so a round that never ends fails the assertions
                // instead of hanging the test.
                while (!round.IsCompleted && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                {
                    // Order per step: daubs first, then bingo buttons, then the single roundEnded
                    // post, and the next ball call only when nothing else waits and the balls are
                    // not paused.
                    if (screen.Daubable.Count > 0) screen.Post(new FtueCellEvent("cellDaubed", screen.Daubable.Dequeue()));
                    else if (screen.BingoButtons.Count > 0) screen.Post(new FtueCardEvent("bingoWon", screen.BingoButtons.Dequeue()));
                    else if (screen.Ended && !roundEndedPosted) { roundEndedPosted = true; screen.Post(new FtueEvent("roundEnded")); }
                    else if (!screen.Paused) screen.Post(new FtueEvent("ballCalled"));
                    // Each step advances the game by 50 ms and then yields briefly, so timed work
                    // such as pattern flashes can complete.
                    game.Tick(TimeSpan.FromMilliseconds(50));
                    await Task.Delay(5);
                }

                Assert.True(round.IsCompleted);
                // Awaiting the finished task gives the controller's result, which must itself
                // report completion.
                Assert.True((await round).IsCompleted);
                var model = infoProvider.RoundModel;
                // All six balls were announced in config order, including 7, which is on the card
                // but outside row 1.
                Assert.Equal(new[] { 1, 7, 2, 3, 4, 5 }, ((RoomSounds)container.Resolve<IFtueRoundSoundsPlayer>()).Balls);
                var card = Assert.Single(model.Cards);
                Assert.True(card.BingoPattern.IsWon);
                // Daubed cells, sorted: 1 to 5 and 7, one for each called ball.
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 7 }, card.Cells.Where(c => c.IsDaubed).Select(c => c.Number).OrderBy(n => n));
                // The summary's totals: the coin cell's prize plus the bingo's coins, the daubs' XP plus the bingo's XP.
                Assert.Equal(10 + 100, model.DaubedAndBingoCoins);
                // Six daubs at a cellXpPrize of 2 give 12, plus the bingo's 50 XP, for 62.
                Assert.Equal(6 * 2 + 50, model.TotalXp);
                // The single bingo reward carries 1 credit.
                Assert.Equal(1, model.BingoCredits);
                Assert.True(model.IsRoundOver);
            }
        }
    }
}
