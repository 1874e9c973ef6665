/*
 * Does nothing. Connecting and disconnecting complete at once, and every subscription returns
 * Disposable.NullDisposable without storing the action, so no handler is ever called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Messaging;
using Core.Utils;
using IXTALOR;

namespace BB.IxtalorMessaging
{
    public class IxtalorMessagingListenerStub : IIxtalorMessagingListener
    {
        public Task ConnectAsync(string accessToken, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public System.Threading.Tasks.Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        public IDisposable Subscribe<T>(string type, Action<T> action)
        {
            return Disposable.NullDisposable;
        }
    }
}
