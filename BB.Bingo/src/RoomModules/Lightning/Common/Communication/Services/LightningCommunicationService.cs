/*
 * Bridges the room channel to the Lightning feature through two typed subscriptions. Each incoming
 * payload is re-raised unchanged on its own event source. Card configs go to a
 * HistoricalEventSource, while completed power-up cards go to a plain EventSource. The impression
 * call goes out through a network execution strategy that is freshly built on each call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Features.ErrorHandling;
using BB.Utils;
using Core.Events;
using Core.Utils;

namespace BB.Bingo.RoomModules.Lightning.Common.Communication.Services
{
    /// <summary>
    /// Forwards the room channel's Lightning card messages to the event sources and sends the
    /// tooltip impression (as PirateCommunicationService). Subscribes in the constructor; dispose to
    /// release.
    /// </summary>
    internal class LightningCommunicationService : ILightningCommunicationService
    {
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomApi _bingoRoomApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IDisposable[] _subscriptions;

        public HistoricalEventSource<LightningCardConfigsModel> LightningCardConfigsReceived { get; } = new HistoricalEventSource<LightningCardConfigsModel>();
        public EventSource<LightningPowerUpCompletedCardsModel> LightningPowerUpCompletedCardsReceived { get; } = new EventSource<LightningPowerUpCompletedCardsModel>();

        public LightningCommunicationService(
            IBingoSession bingoSession,
            IBingoRoomApi bingoRoomApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IBingoRoomCommunicationService bingoRoomCommunicationService)
        {
            _bingoSession = bingoSession;
            _bingoRoomApi = bingoRoomApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            // Both subscriptions are kept in one array so Dispose can release them together. Each
            // is bound to its message constant (LightningCardConfig or LightningPowerUpConfig) and
            // to its payload type.
            _subscriptions = new[]
            {
                bingoRoomCommunicationService.SubscribeOnMessage<LightningCardConfigsModel>(
                    p => LightningCardConfigsReceived.Raise(p), MessagesConstants.LightningCardConfig),
                bingoRoomCommunicationService.SubscribeOnMessage<LightningPowerUpCompletedCardsModel>(
                    p => LightningPowerUpCompletedCardsReceived.Raise(p), MessagesConstants.LightningPowerUpConfig)
            };
        }

        public Task SendLightningWidgetImpressionAsync()
        {
            // A new strategy is built for every call, and the send runs with
            // CancellationToken.None, so the caller cannot cancel it. The impression is tagged
            // "lightning_tooltip_shown" with the session's current city id.
            return _executionStrategyBuilderFactory.Invoke()
                .Build()
                .ExecuteAsync(
                    () => _bingoRoomApi.SendImpressionAsync("lightning_tooltip_shown", _bingoSession.City.Id),
                    CancellationToken.None);
        }

        public void Dispose()
        {
            // Disposes every subscription made in the constructor; after this the event sources
            // get no more room messages.
            _subscriptions.ForEach(s => s.Dispose());
        }
    }
}
