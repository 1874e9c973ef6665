/*
 * Wraps a synchronization context so that CreateCopy returns the wrapper itself, while posting,
 * sending and operation tracking go to the wrapped context. Code that copies the current context
 * therefore keeps this same instance, and the wrapped context's own CreateCopy is never called.
 */
using System.Threading;

namespace BB.App
{
    public sealed class NonCopyableSynchronizationContext : SynchronizationContext
    {
        private readonly SynchronizationContext _synchronizationContext;

        public NonCopyableSynchronizationContext(SynchronizationContext synchronizationContext)
        {
            _synchronizationContext = synchronizationContext;
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationCompleted() => _synchronizationContext.OperationCompleted();

        public override void OperationStarted() => _synchronizationContext.OperationStarted();

        public override void Post(System.Threading.SendOrPostCallback d, object state) => _synchronizationContext.Post(d, state);

        public override void Send(System.Threading.SendOrPostCallback d, object state) => _synchronizationContext.Send(d, state);
    }
}
