/*
 * Links the balloons feature to room messaging. On construction it subscribes to
 * "BINGO_BALLOONS_APPEAR" and republishes the balloon ids through a historical event source. It
 * sends "BINGO_BALLOONS_COLLECT" for a clicked balloon. Dispose removes the subscription and
 * disposes the event source.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.Balloons.Common.Communication.Dtos;
using Core.Events;
using System.Collections.Generic;
using BB.Utils;

namespace BB.Bingo.RoomModules.Balloons.Common.Communication
{
    internal class BalloonsCommunicationService : IBalloonsCommunicationService, IDisposable
    {
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IBalloonsDataConverter _dataConverter;
        private IDisposable[] _subscriptions;

        public BalloonsCommunicationService(
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IBalloonsDataConverter dataConverter
        )
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _dataConverter = dataConverter;

            // The event source is created before subscribing, so incoming messages always have a
            // target to raise on.
            BalloonAppearanceReceived = new HistoricalEventSource<IReadOnlyList<string>>();

            SubscribeOnMessages();
        }

        public HistoricalEventSource<IReadOnlyList<string>> BalloonAppearanceReceived { get; }

        public void SendBalloonCollectedRequest(string balloonUuid)
        {
            // The converter builds the request DTO from the single balloon id.
            var dto = _dataConverter.ConvertToBalloonCollectedRequest(balloonUuid);
            _bingoRoomCommunicationService.Send("BINGO_BALLOONS_COLLECT", dto);
        }

        public void Dispose()
        {
            UnsubscribeFromMessages();

            BalloonAppearanceReceived.Dispose();
        }

        private void SubscribeOnMessages()
        {
            _subscriptions = new[] {
                _bingoRoomCommunicationService.SubscribeOnMessage<BalloonsAppearanceDto>(
                    BalloonsAppearanceReceived, 
                    "BINGO_BALLOONS_APPEAR", 
                    isCatchingPreviousMessage: false)
            };
        }

        private void UnsubscribeFromMessages() => _subscriptions.ForEach(s => s.Dispose());

        /// <summary>
        /// Message handler, distinct from the similarly named BalloonAppearanceReceived event: it
        /// converts the DTO to balloon ids and raises that event.
        /// </summary>
        private void BalloonsAppearanceReceived(BalloonsAppearanceDto dto)
        {
            var ids = _dataConverter.ConvertToBalloonUuids(dto);
            BalloonAppearanceReceived.Raise(ids);
        }
    }
}
