/*
 * Contract for a message protocol started on a connection id: it sends messages, raises events for
 * received and delivered messages, errors and heartbeat changes, and can be told a heartbeat
 * arrived.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.Protocols {
    public interface IProtocol<TMessage> {
        event Func<TMessage, Task> Received;
        event Action<string> Delivered;
        event Action<string> ErrorOccurred;
        event Action HeartbeatLost;
        event Action HeartbeatRestored;

        Task Start(string connectionId);
        Task Send(TMessage message, CancellationToken cancellationToken);
        Task Stop(bool graceful);
        void TriggerReceiveHeartbeat();
    }
}
