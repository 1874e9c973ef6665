/*
 * Contract for a typed message connection: Start opens it for a request, Send transmits messages,
 * and Stop ends it gracefully or not. Events report delivery receipts, incoming messages through
 * async handlers, heartbeat loss and recovery, protocol errors and transport stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR {
    public interface IConnection<TMessage> {
        event Action<IConnection<TMessage>, string> MessageDelivered;
        event Func<IConnection<TMessage>, TMessage, Task> MessageReceived;
        event Action<IConnection<TMessage>> HeartbeatLost;
        event Action<IConnection<TMessage>> HeartbeatRestored;
        event Action<IConnection<TMessage>, string> ProtocolErrorOccurred;
        event Action<IConnection<TMessage>> TransportStopped;

        bool IsConnected { get; }
        string ConnectionId { get; }

        Task Start(ConnectionRequest request, CancellationToken cancellationToken);
        Task Stop(bool graceful);
        Task Send(TMessage message, CancellationToken cancellationToken);
    }
}
