/*
 * Highlights the winning patterns of one bingo card. On start it links a cancellation source to
 * StopToken, subscribes to winning patterns from the communication service and listens for the
 * card's Deactivated event. Each received model is scanned for entries with this card's id. For
 * each entry the patterns are shown one after another, with the cells of a single pattern
 * highlighted at the same time. Deactivating the card cancels the highlight token, and OnStop
 * disposes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.WinningPattern.Common.Communication.Services;
using BB.Bingo.RoomModules.WinningPattern.Common.Models;
using BB.Controllers;
using Core.Utils;

namespace BB.Bingo.RoomModules.WinningPattern.Card
{
	internal class WinningPatternCardController : ControllerBase
	{
		private readonly IBingoCard _card;
		private readonly IWinningPatternCommunicationService _winningPatternCommunicationService;
		/// <summary>
		/// Created in OnStart and nulled in OnStop; cancelled by card deactivation or, through the
		/// link, by StopToken.
		/// </summary>
		private CancellationTokenSource _highlightPatternTokenSource;

		public WinningPatternCardController(Parameters parameters, IWinningPatternCommunicationService winningPatternCommunicationService)
		{
			_card = parameters.Card;
			_winningPatternCommunicationService = winningPatternCommunicationService;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize() { }

		protected override void OnStart()
		{
			// Linking lets either the controller stopping or the card deactivating cancel
			// highlights, with one token passed to the cell views.
			_highlightPatternTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
			_winningPatternCommunicationService.WinningPatternsReceived.Subscribe(OnWinningPatternsReceived);
			_card.Deactivated += OnCardDeactivated;
		}

		protected override void OnStop()
		{
			_winningPatternCommunicationService.WinningPatternsReceived.Unsubscribe(OnWinningPatternsReceived);
			_card.Deactivated -= OnCardDeactivated;
			_highlightPatternTokenSource.Dispose();
			_highlightPatternTokenSource = null;
		}

		protected override void OnDispose() { }

		private void OnCardDeactivated(IBingoCard card)
		{
			_highlightPatternTokenSource.Cancel();
		}

		private void OnWinningPatternsReceived(WinningPatternsCardsModel winningPatternsModel)
		{
			foreach (var cardPatternsModel in winningPatternsModel.CardsPatterns)
			{
				// Each card's patterns run as a separate task that is not awaited; AvoidUnobserved
				// keeps its errors from going unobserved.
				HighlightCardPatternsAsync(cardPatternsModel).AvoidUnobserved();
			}
		}

		private async Task HighlightCardPatternsAsync(WinningPatternsModel cardPatternsModel)
		{
			// Every card controller receives the models for all cards, so each one keeps only the
			// model with its own card id.
			if (cardPatternsModel.CardId != _card.Id)
			{
				return;
			}

			foreach (var patternCombination in cardPatternsModel.Patterns)
			{
				var combinationIndexes = patternCombination.PatternCellIndexes;
				var combinationTasksList = new List<Task>(combinationIndexes.Count);

				foreach (var cellIndex in combinationIndexes)
				{
					// First throws if the card has no cell with this index, which stops
					// highlighting for this card.
					var cardCell = _card.Cells.First(x => x.Index == cellIndex);
					var cellView = cardCell.View;
					// Cells with no view are skipped and do not add a task to the pattern.
					if (cellView == null)
					{
						continue;
					}

					combinationTasksList.Add(cellView.HighlightAsync(_highlightPatternTokenSource.Token));
				}

				// All cells of one pattern finish together before the next pattern starts; once
				// cancelled, no further pattern is shown.
				await Task.WhenAll(combinationTasksList);
				if (_highlightPatternTokenSource.IsCancellationRequested)
				{
					return;
				}
			}
		}

		public class Parameters
		{
			public readonly IBingoCard Card;

			public Parameters(IBingoCard card)
			{
				Card = card;
			}
		}
	}
}
