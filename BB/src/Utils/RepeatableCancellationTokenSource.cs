/*
 * Reusable cancellation source: Cancel fires the current token, disposes its source and installs a
 * fresh one. Tokens taken earlier stay cancelled while Token afterwards is uncancelled, so callers
 * reread Token after each Cancel.
 */
using System;
using System.Threading;

namespace BB.Utils
{
    public sealed class RepeatableCancellationTokenSource : IDisposable
    {
        private CancellationTokenSource _cancellationTokenSource;
        
        public RepeatableCancellationTokenSource()
        {
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public CancellationToken Token => _cancellationTokenSource.Token;
        
        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Dispose()
        {
            _cancellationTokenSource.Dispose();
        }
    }
}
