/*
 * Turns room messages with the "WINNING_PATTERN" key into WinningPatternsCardsModel events. The
 * constructor subscribes through the room communication service, each incoming
 * WinningPatternsCardsDto is converted by the data converter and raised on
 * WinningPatternsReceived, and Dispose releases the held subscriptions.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.WinningPattern.Common.Models;
using BB.MonosyneExt;
using Core.Events;

namespace BB.Bingo.RoomModules.WinningPattern.Common.Communication.Services
{
	/// <summary>
	/// Subscribes in the constructor, so messages arrive from construction until Dispose.
	/// </summary>
	internal class WinningPatternCommunicationService : IWinningPatternCommunicationService, IDisposable
	{
		private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
		private readonly IWinningPatternDataConverter _winningPatternDataConverter;
		/// <summary>
		/// Filled only by SubscribeOnMessages from the constructor, and Dispose disposes whatever
		/// it holds.
		/// </summary>
		private IDisposable[] _subscriptions;
		public EventSource<WinningPatternsCardsModel> WinningPatternsReceived { get; } = new EventSource<WinningPatternsCardsModel>();

		public WinningPatternCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService, IWinningPatternDataConverter winningPatternDataConverter)
		{
			_bingoRoomCommunicationService = bingoRoomCommunicationService;
			_winningPatternDataConverter = winningPatternDataConverter;
			// Runs after both fields are assigned, because the message handler uses the converter.
			SubscribeOnMessages();
		}

		public void Dispose()
		{
			UnsubscribeFromMessages();
		}

		private void SubscribeOnMessages()
		{
			_subscriptions = new[]
			{
				_bingoRoomCommunicationService.SubscribeOnMessage<WinningPatternsCardsDto>(WinningPatternsDtoReceived, "WINNING_PATTERN", false)
			};
		}

		private void UnsubscribeFromMessages()
		{
			// Disposing the subscriptions stops further raises of WinningPatternsReceived.
			_subscriptions.DisposeAll();
		}

		/// <summary>
		/// Every listener receives the whole message and filters by card itself.
		/// </summary>
		private void WinningPatternsDtoReceived(WinningPatternsCardsDto cardsDto)
		{
			// The conversion runs once per message, and the single resulting model is passed to
			// every subscriber of WinningPatternsReceived.
			var patternsCardsModel = _winningPatternDataConverter.ToCardsPatternsModel(cardsDto);
			WinningPatternsReceived.Raise(patternsCardsModel);
		}
	}
}
