/*
 * Reusable cancellation source whose every fresh inner source is linked to a fixed parent token,
 * so cancelling the parent cancels the current Token; Cancel fires and replaces only the inner
 * source.
 */
using System;
using System.Threading;

namespace BB.Utils
{
    public sealed class RepeatableLinkedCancellationTokenSource : IDisposable
    {
        private readonly CancellationToken _parentToken;
        private CancellationTokenSource _cancellationTokenSource;
        
        public RepeatableLinkedCancellationTokenSource(CancellationToken parentToken)
        {
            _parentToken = parentToken;
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_parentToken);
        }

        public CancellationToken Token => _cancellationTokenSource.Token;
        
        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            // Once the parent is cancelled, each new linked source starts already cancelled, so
            // Token stays cancelled from then on.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_parentToken);
        }

        public void Dispose()
        {
            _cancellationTokenSource.Dispose();
        }
    }
}
