/*
 * Adapts the shared messaging service to the duel connector interface. Connect calls the messaging
 * service with its first two arguments null and wraps the outcome in a duel connect result that
 * carries the game id. Connection state and disconnect pass straight through.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Messaging;

namespace BB.Features.Pvp.Duel.Communication {
    internal class IxtalorPvpDuelNetworkConnector : IPvpDuelNetworkConnector {
        private readonly IMessagingService _messagingService;

        public IxtalorPvpDuelNetworkConnector(IMessagingService messagingService) {
            _messagingService = messagingService;
        }

        public bool IsConnected => _messagingService.IsConnected;

        public async Task<PvpDuelMessagingConnectResult> ConnectAsync(CancellationToken token) {
            var result = await _messagingService.ConnectAsync(null, null, token);

            // A connect that succeeded but whose token was cancelled is still reported as a
            // failure with no duel data, carrying whatever exception the messaging result holds.
            if (!result.IsSuccessful || token.IsCancellationRequested) {
                return new PvpDuelMessagingConnectResult(isSuccessful: false, null, result.Exception);
            }

            var duelData = new DuelDataModel(gameId: result.GameId);
            return new PvpDuelMessagingConnectResult(isSuccessful: true, duelData, null);
        }

        public Task<MessagingDisconnectResult> DisconnectAsync() {
            return _messagingService.DisconnectAsync();
        }
    }
}
