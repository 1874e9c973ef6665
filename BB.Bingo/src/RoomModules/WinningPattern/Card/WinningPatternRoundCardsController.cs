/*
 * On each BingoCardsLoaded event from the room, creates a WinningPatternCardController for every
 * loaded card and adds it as a child of this controller.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.WinningPattern.Card
{
	internal class WinningPatternRoundCardsController : ControllerBase
	{
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly ICreateControllerCommand _createControllerCommand;

		public WinningPatternRoundCardsController(BingoEventAggregator bingoEventAggregator, ICreateControllerCommand createControllerCommand)
		{
			_bingoEventAggregator = bingoEventAggregator;
			_createControllerCommand = createControllerCommand;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize() { }

		protected override void OnStart()
		{
			_bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
		}

		protected override void OnDispose() { }

		private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
		{
			foreach (var bingoCard in cards)
			{
				var parameters = new WinningPatternCardController.Parameters(bingoCard);
				// One child per card per event, so a second load of the same cards creates another
				// set of controllers.
				_createControllerCommand.CreateAndAddController<WinningPatternCardController, WinningPatternCardController.Parameters>(this, parameters);
			}
		}
	}
}
