/*
 * Connects the pirate room module to bingo room messaging. In the constructor it subscribes to two
 * server message names and re-raises each payload on its own HistoricalEventSource, and Dispose
 * disposes those subscriptions. It also sends a tooltip impression for the current city through a
 * freshly built network execution strategy.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Features.ErrorHandling;
using BB.Utils;
using Core.Events;
using Core.Utils;

namespace BB.Bingo.RoomModules.Pirate.Common.Communication.Services
{
    internal class PirateCommunicationService : IPirateCommunicationService
    {
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomApi _bingoRoomApi;
        /// <summary>
        /// This is a factory rather than an instance, so each send builds a new strategy.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;

        /// <summary>
        /// Raised for each "BINGO_PIRATE_BARRELS_CONFIGS" message.
        /// </summary>
        public HistoricalEventSource<PirateBarrelsConfigsModel> PirateBarrelsConfigReceived { get; } = new HistoricalEventSource<PirateBarrelsConfigsModel>();
        /// <summary>
        /// Raised for each "BINGO_PIRATE_COMPLETED_BARRELS" message.
        /// </summary>
        public HistoricalEventSource<PirateCompletedBarrelsModel> PirateCompletedBarrelsReceived { get; } = new HistoricalEventSource<PirateCompletedBarrelsModel>();
        
        private IDisposable[] _subscriptions;


        public PirateCommunicationService(
            IBingoSession bingoSession,
            IBingoRoomApi bingoRoomApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IBingoRoomCommunicationService bingoRoomCommunicationService
        )
        {
            _bingoSession = bingoSession;
            _bingoRoomApi = bingoRoomApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;

            // Subscribing in the constructor means messages are forwarded as soon as the service
            // is built, and _subscriptions is set before Dispose can run.
            SubscribeOnMessages();
        }

        public Task SendPirateWidgetImpressionAsync()
        {
            // The send uses CancellationToken.None, so callers cannot cancel it. The city id is
            // read when the strategy invokes the lambda, not when this method is called.
            return _executionStrategyBuilderFactory.Invoke()
                .Build()
                .ExecuteAsync(
                    () => _bingoRoomApi.SendImpressionAsync("pirate_tooltip_shown", _bingoSession.City.Id),
                    CancellationToken.None);
        }


        public void Dispose()
        {
            UnsubscribeFromMessages();
        }

        private void SubscribeOnMessages()
        {
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService
                    .SubscribeOnMessage<PirateBarrelsConfigsModel>(p => PirateBarrelsConfigReceived.Raise(p), "BINGO_PIRATE_BARRELS_CONFIGS"),
                _bingoRoomCommunicationService
                    .SubscribeOnMessage<PirateCompletedBarrelsModel>(p => PirateCompletedBarrelsReceived.Raise(p), "BINGO_PIRATE_COMPLETED_BARRELS")
            };
        }

        private void UnsubscribeFromMessages()
        {
            // Disposes each subscription handle created in SubscribeOnMessages, which stops
            // forwarding both message types.
            _subscriptions.ForEach(s => s.Dispose());
        }
    }
}
