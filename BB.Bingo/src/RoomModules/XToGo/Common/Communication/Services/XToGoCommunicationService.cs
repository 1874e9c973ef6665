/*
 * In the constructor, subscribes to the room connection's MessagesConstants.GameXToGo messages as
 * XToGoDto, converts each one with the data converter and raises the resulting XToGoCardsModel on
 * XToGoDataReceived. Dispose releases that subscription, which is the service's only cleanup.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos;
using BB.Bingo.RoomModules.XToGo.Common.Models;
using Core.Events;

namespace BB.Bingo.RoomModules.XToGo.Common.Communication.Services
{
    /// <summary>
    /// Relays the room server's XTG_DATA messages as card counter models until disposed.
    /// </summary>
    internal class XToGoCommunicationService : IXToGoCommunicationService
    {
        private readonly IXToGoDataConverter _dataConverter;
        private readonly IDisposable _subscription;

        public XToGoCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService,
                                         IXToGoDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
            // Created before subscribing, so OnXToGoData never finds the event source unassigned,
            // even if a message arrives during the subscribe call.
            XToGoDataReceived = new EventSource<XToGoCardsModel>();
            _subscription = bingoRoomCommunicationService.SubscribeOnMessage<XToGoDto>(OnXToGoData, MessagesConstants.GameXToGo);
        }

        public EventSource<XToGoCardsModel> XToGoDataReceived { get; }

        public void Dispose()
        {
            _subscription.Dispose();
        }

        private void OnXToGoData(XToGoDto dto)
        {
            XToGoDataReceived.Raise(_dataConverter.ToXtgCardsModel(dto));
        }
    }
}
