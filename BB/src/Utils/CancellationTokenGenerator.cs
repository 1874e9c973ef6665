/*
 * Holds at most one live cancellation source; each Regenerate cancels and disposes the previous
 * one before issuing a fresh token, optionally linked to an outer token.
 */
using System;
using System.Threading;

namespace BB.Utils
{
    public sealed class CancellationTokenGenerator : IDisposable
    {
        private CancellationTokenSource _currentTokenSource;

        public CancellationToken Regenerate(CancellationToken? token = null)
        {
            CancelCurrentToken();
            // A linked source is cancelled when the outer token is cancelled, as well as by this
            // class.
            _currentTokenSource = token.HasValue ?
                CancellationTokenSource.CreateLinkedTokenSource(token.Value) :
                new CancellationTokenSource();
            return _currentTokenSource.Token;
        }

        public void CancelToken()
        {
            CancelCurrentToken();
        }

        public void Dispose()
        {
            CancelCurrentToken();
        }

        private void CancelCurrentToken()
        {
            if (_currentTokenSource != null)
            {
                _currentTokenSource.Cancel();
                _currentTokenSource.Dispose();
                // Clearing the field makes repeated cancels and Dispose calls do nothing.
                _currentTokenSource = null;
            }
        }
    }
}
