using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Messaging;

namespace BB.Bingo.Room.Common.Communication
{
    /// <summary>
    /// Component responsible for establishing and terminating network connection to a room of a certain type.
    /// </summary>
    public interface IBingoRoomNetworkConnector
    {
        /// <summary>
        /// Tells whether the connector holds a live connection at present.
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// The token cancels only the connection attempt.
        /// </summary>
        Task<BingoMessagingConnectResult> ConnectAsync(RoomConnectionSettings settings, CancellationToken token);
        Task<MessagingDisconnectResult> DisconnectAsync(CancellationToken cancellationToken);
    }
}
