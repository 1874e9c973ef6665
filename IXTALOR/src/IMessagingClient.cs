/*
 * Declares the contract of a messaging client that carries payloads of type TPayload. Connect,
 * Disconnect, Pause and Resume drive the session. Events report connection state, heartbeat
 * changes, errors and received messages. Received is asynchronous, so its handlers return a Task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR
{
    public interface IMessagingClient<TPayload> : IDisposable
    {
        event Action<string> Connected;
        event Action ConnectionInterrupted;
        event Action Reconnecting;
        event Action Reconnected;
        event Action<Exception> ReconnectFailed;
        event Action<Exception> ErrorOccurred;
        event Action HeartbeatLost;
        event Action HeartbeatRestored;
        event Action Disconnected;
        event Func<Message<TPayload>, Task> Received;
        Task Connect(Dictionary<string, string> parameters, CancellationToken cancellationToken);
        Task Disconnect();
        Task Pause();
        Task Resume();
        void SetNetworkAvailable(bool isNetworkAvailable);
        void SetProxy(string host, int port);
    }
}
