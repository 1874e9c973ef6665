/*
 * Shared base for the transports. Start passes straight to the subclass's InternalStart,
 * subclasses report their end and incoming data through InvokeStopped and InvokeReceiving, and
 * ToString returns GetName. TransportException is the error type that Stopped carries.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace IXTALOR.Transports
{
    /// <summary>
    /// Common part of the transports: the events and the start entry point.
    /// </summary>
    public abstract class TransportBase : ITransport
    {
        /// <summary>
        /// Both events begin with a no-op handler, so the Invoke methods never call a null
        /// delegate. Handlers run synchronously on the thread that invokes them.
        /// </summary>
        public event Action<TransportException> Stopped = _ => { };
        public event Action Receiving = () => { };

        public abstract TransportType TransportType { get; }
        public abstract TransferMode Mode { get; protected set; }

        public Task Start(TransportRequest request, Channel<byte[], Job<byte[]>> channel,
            TransferMode requestedTransferMode, string connectionId, CancellationToken cancellationToken)
        {
            // Adds no checks or state before the subclass runs.
            return InternalStart(request, channel, requestedTransferMode, connectionId, cancellationToken);
        }

        public abstract Task Stop(bool graceful);

        protected abstract Task InternalStart(TransportRequest request, Channel<byte[], Job<byte[]>> channel,
            TransferMode requestedTransferMode, string connectionId, CancellationToken cancellationToken);

        protected abstract string GetName();

        /// <summary>
        /// A null exception means the transport stopped normally.
        /// </summary>
        protected void InvokeStopped(TransportException exception = null)
        {
            Stopped(exception);
        }

        protected void InvokeReceiving()
        {
            Receiving();
        }

        public override string ToString()
        {
            return GetName();
        }
    }

    /// <summary>
    /// Adds only the two constructors; all other behaviour comes from CommunicationException.
    /// </summary>
    public class TransportException : CommunicationException
    {
        public TransportException(string message) : base(message) { }
        public TransportException(string message, Exception innerException) : base(message, innerException) { }
    }
}
