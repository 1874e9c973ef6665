using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.Hammer.Common.Communication
{
    /// <summary>
    /// Raises the room server's hammer data for the round that starts on a historical source, so a
    /// round bar that subscribes later still gets it; messages arrive only between
    /// SubscribeOnMessages and UnsubscribeFromMessages.
    /// </summary>
    internal class HammerCommunicationService : IHammerCommunicationService
    {
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private IDisposable[] _subscriptions = new IDisposable[0];

        public HistoricalEventSource<HammerRoundProgressModel> HammerRoundStarted { get; } =
            new HistoricalEventSource<HammerRoundProgressModel>();

        public HammerCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
        }

        public void SubscribeOnMessages()
        {
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<HammerRoundProgressModel>(
                    p => HammerRoundStarted.Raise(p), "BINGO_HAMMER_DATA", false)
            };
        }

        public void UnsubscribeFromMessages()
        {
            _subscriptions.ForEach(s => s.Dispose());
            _subscriptions = new IDisposable[0];
        }
    }
}
