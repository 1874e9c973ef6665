/*
 * Relays two room server messages, card configs and daub processing steps, into event sources that
 * consumers subscribe to. Subscription happens in the constructor, so messages are forwarded from
 * the moment the service is created, and Dispose releases both subscriptions.
 */
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Utils;
using Core.Events;
using System;

namespace BB.Bingo.RoomModules.DaubAndFill.Common.Communication.Services
{
    internal class DaubAndFillCommunicationService : IDaubAndFillCommunicationService, IDisposable
    {
		private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;

		public HistoricalEventSource<DaubAndFillCardConfigsModel> DaubAndFillConfigsReceived { get; } = new HistoricalEventSource<DaubAndFillCardConfigsModel>();
		public HistoricalEventSource<DaubAndFillStepsModel> DaubAndFillStepsReceived { get; } = new HistoricalEventSource<DaubAndFillStepsModel>();

		private IDisposable[] _subscriptions;

		public DaubAndFillCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService)
		{
			_bingoRoomCommunicationService = bingoRoomCommunicationService;

			SubscribeOnMessages();
		}

		public void Dispose()
        {
			UnsubscribeFromMessages();
		}

		private void SubscribeOnMessages()
        {
			// Each handler raises the matching event source with the typed message. The handles
			// are kept so that UnsubscribeFromMessages can dispose them.
			_subscriptions = new[]
			{
				_bingoRoomCommunicationService.SubscribeOnMessage<DaubAndFillCardConfigsModel>(p => DaubAndFillConfigsReceived.Raise(p), "DAUB_AND_FILL_CARD_CONFIG", false),
				_bingoRoomCommunicationService.SubscribeOnMessage<DaubAndFillStepsModel>(p => DaubAndFillStepsReceived.Raise(p), "DAUB_AND_FILL_DAUB_PROCESSING", false)
			};
		}

		private void UnsubscribeFromMessages()
        {
			_subscriptions.ForEach(s => s.Dispose());
		}
    }
}
