/*
 * Declares the transport contract. Start receives a request, a channel of byte arrays, a transfer
 * mode, a connection ID and a cancellation token, and Stop takes a graceful flag. Stopped passes a
 * TransportException, and Receiving reports incoming data.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace IXTALOR.Transports
{
    public enum TransportType
    {
        WebSocket,
        HttpLongPolling,
        Unknown,
        LongPolling,
        Stompws
    }

    public enum TransferMode
    {
        /// <summary>
        /// Each value is a distinct bit, so Binary | Text gives 0x03.
        /// </summary>
        Binary = 0x01,
        Text = 0x02,
        Udp = 0x04,
    }
    
    public interface ITransport
    {
        event Action<TransportException> Stopped;

        event Action Receiving;

        TransportType TransportType { get; }

        Task Start(TransportRequest request, Channel<byte[], Job<byte[]>> channel,
            TransferMode requestedTransferMode, string connectionId, CancellationToken cancellationToken);

        Task Stop(bool graceful);
    }
}
