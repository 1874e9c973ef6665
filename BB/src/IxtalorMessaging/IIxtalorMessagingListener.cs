/*
 * Connects for a session id under a cancellation token and disconnects. It also subscribes typed
 * actions per message type, returning a disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.IxtalorMessaging
{
    public interface IIxtalorMessagingListener
    {
        Task ConnectAsync(string sessionId, CancellationToken cancellationToken);
        Task DisconnectAsync();
        IDisposable Subscribe<T>(string type, Action<T> action);
    }
}
