/*
 * Forwards "BINGO_APPLE_CONFIG" room messages, read as HiddenItemsCardConfigsModel, to anyone
 * listening on CardConfigsReceived. The subscription is made in the constructor, so messages are
 * relayed from construction onward; Dispose releases it.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.HiddenItems.Common.Communication.Services
{
    internal class HiddenItemsCommunicationService : IHiddenItemsCommunicationService
    {
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        /// <summary>
        /// Filled once by the constructor, so it is never null when Dispose walks it.
        /// </summary>
        private IDisposable[] _subscriptions;
        
        public HistoricalEventSource<HiddenItemsCardConfigsModel> CardConfigsReceived { get; } = 
            new HistoricalEventSource<HiddenItemsCardConfigsModel>();
        
        public HiddenItemsCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService)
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
            _subscriptions = new IDisposable[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<HiddenItemsCardConfigsModel>(p =>
                    CardConfigsReceived.Raise(p), "BINGO_APPLE_CONFIG")
            };
        }
        
        private void UnsubscribeFromMessages() => _subscriptions.ForEach(s => s.Dispose());
    }
}
