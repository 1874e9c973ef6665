/*
 * One controller per bingo card highlights that card's winning patterns. It waits for pattern
 * messages from the communication service, picks the entry whose CardId matches its own card, and
 * then runs a loop that waits for the configured timeout and highlights each pattern's cells in
 * turn. The loop repeats until its token is cancelled. All loops share one token source, created
 * in OnStart and linked to the controller's StopToken. That source is cancelled when the round
 * state becomes BallMoving or the card is deactivated, and it is disposed in OnStop. Each pattern
 * shown adds one to a counter, which goes out with an analytics impression.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Analytics;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Services;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Card
{
    internal class HighlightWinningPatternCardController : ControllerBase
    {
        [NotNull]
        private readonly IBingoCard _card;
        [NotNull]
        private readonly BingoEventAggregator _eventAggregator;
        [NotNull]
        private readonly IHighlightWinningPatternCommunicationService _highlightWinningPatternCommunicationService;
        [NotNull]
        private readonly IHighlightWinningPatternInfoProvider _infoProvider;
        [NotNull]
        private readonly IHighlightWinningPatternAnalytics _winningPatternAnalytics;
        
        [CanBeNull]
        private CancellationTokenSource _highlightPatternTokenSource;

        /// <summary>
        /// Counts every pattern highlight this controller has shown, across all cycles, and is
        /// never reset. For example, two patterns shown over two cycles send indications 1, 2, 3
        /// and 4.
        /// </summary>
        private int _highlightCount;

        public HighlightWinningPatternCardController(Parameters parameters, BingoEventAggregator eventAggregator, 
            IHighlightWinningPatternCommunicationService highlightWinningPatternCommunicationService,
            IHighlightWinningPatternInfoProvider infoProvider, 
            IHighlightWinningPatternAnalytics winningPatternAnalytics)
        {
            _card = parameters.Card;
            _eventAggregator = eventAggregator;
            _highlightWinningPatternCommunicationService = highlightWinningPatternCommunicationService;
            _infoProvider = infoProvider;
            _winningPatternAnalytics = winningPatternAnalytics;
        }
        
        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            // Linking to StopToken means stopping the controller also cancels any running
            // highlight loop, besides the explicit cancels below. Once cancelled, this source
            // stays cancelled until OnStart runs again.
            _highlightPatternTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            _highlightWinningPatternCommunicationService.HighlightWinningPatternCardsReceived.Subscribe(OnHighlightWinningPatternCardsReceived);
            _card.Deactivated += OnCardDeactivated;
        }
        
        protected override void OnStop()
        {
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _highlightWinningPatternCommunicationService.HighlightWinningPatternCardsReceived.Unsubscribe(OnHighlightWinningPatternCardsReceived);
            _card.Deactivated -= OnCardDeactivated;
            // Dispose and null here, so each OnStart gets a fresh linked source.
            _highlightPatternTokenSource.Dispose();
            _highlightPatternTokenSource = null;
        }
        
        protected override void OnDispose() { }
        
        private void OnRoundStateChanged(BingoRoundState state)
        {
            // Only BallMoving stops highlighting, and every other round state is ignored.
            if (state == BingoRoundState.BallMoving)
            {
                CancelHighlightPatternTokenSource();
            }
        }
        
        private void OnCardDeactivated(IBingoCard card)
        {
            CancelHighlightPatternTokenSource();
        }
        
        private void OnHighlightWinningPatternCardsReceived(HighlightWinningPatternCardsModel model)
        {
            // The message can carry many cards, so only the first entry for this card is used. If
            // the card is absent, nothing happens.
            var data = model.CardsPatterns.FirstOrDefault(c => c.CardId == _card.Id);
            if (data != null)
            {
                HighlightCardPatterns(data.Patterns, _highlightPatternTokenSource.Token);
            }
        }
        
        /// <summary>
        /// Each cycle first waits WinningPatternTimeoutMs, paced by the card view's FramePulse, and
        /// then plays the patterns in list order. For example, with 3000 ms and patterns A and B it
        /// waits 3 s, highlights A's cells together, waits for them, then does the same for B, and
        /// starts over with the 3 s wait.
        /// </summary>
        private async void HighlightCardPatterns(IReadOnlyList<HighlightWinningPatternCombinationModel> patterns, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // The config is read again on every cycle rather than captured once.
                await MonosyneTimer.WaitSafeAsync(_infoProvider.InfoModel.Config.WinningPatternTimeoutMs, _card.View.FramePulse, token);
                
                // This check after the wait keeps a loop cancelled during the wait from starting
                // another pass.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                foreach (var pattern in patterns)
                {
                    var taskList = new List<Task>(pattern.CellIndexes.Count);
                    
                    foreach (var cellIndex in pattern.CellIndexes)
                    {
                        // Enumerable.First throws if no cell has this index, so every pattern
                        // index must exist on the card. Indexes are matched to cell Index values,
                        // not list positions. Cells without a view are skipped.
                        var cell = _card.Cells.First(x => x.Index == cellIndex).View;

                        if (cell != null)
                        {
                            cell.ResetHighlight();
                            taskList.Add(cell.HighlightAsync(token));
                        }
                    }
                    
                    // The count and the impression go out before the animations finish, once per
                    // pattern, even when no cell had a view.
                    _highlightCount++;
                    _winningPatternAnalytics.SendHighlightWinningPatternImpression(pattern.PatternName, _highlightCount);

                    // Patterns play one after another. An empty task list completes at once.
                    await Task.WhenAll(taskList);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
        }
        
        private void CancelHighlightPatternTokenSource()
        {
            _highlightPatternTokenSource.Cancel();
        }
        
        /// <summary>
        /// Carries the card this controller serves. The round-cards controller builds one per card.
        /// </summary>
        public class Parameters
        {
            [NotNull]
            public readonly IBingoCard Card;

            public Parameters(IBingoCard card)
            {
                Card = card;
            }
        }
    }
}
