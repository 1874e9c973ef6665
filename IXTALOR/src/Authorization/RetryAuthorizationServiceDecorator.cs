/*
 * Wraps another authorization service so that each Authorize or ProlongSession attempt gets its
 * own deadline and is repeated when that deadline, not the caller, cancelled it. Only timeouts
 * lead to a retry; any other exception, and a cancel of the caller's token, propagates from the
 * attempt that raised it. When every attempt times out, AuthorizationRetriesFailedException is
 * thrown. TransportsSettings is read straight from the wrapped service.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Dto;
using IXTALOR.Log;
using IXTALOR.Nucleus.Endpoint;

namespace IXTALOR.Authorization {
    public class RetryAuthorizationServiceDecorator : IAuthorizationService {
        private static readonly Logger Log = LogManager.GetLogger("RetryAuthorizationServiceDecorator");

        private readonly IAuthorizationService _service;

        /// <summary>
        /// Defaults are 10 seconds per attempt and 3 retries; the chained constructors each
        /// override one of them.
        /// </summary>
        private readonly TimeSpan _timeout = TimeSpan.FromMilliseconds(10000);
        private readonly int _retriesCount = 3;

        public TransportSettings[] TransportsSettings => _service.TransportsSettings;

        public RetryAuthorizationServiceDecorator(IAuthorizationService service, TimeSpan timeout, int retriesCount)
            : this(service, timeout) {
            _retriesCount = retriesCount;
        }

        public RetryAuthorizationServiceDecorator(IAuthorizationService service, TimeSpan timeout)
            : this(service) {
            _timeout = timeout;
        }

        public RetryAuthorizationServiceDecorator(IAuthorizationService service) {
            _service = service;
        }

        public Task<IConnectionEndpoint> Authorize(IConnectionEndpoint endpoint, CancellationToken cancellationToken) {
            return ExecuteWithRetry(_service.Authorize, endpoint, cancellationToken);
        }

        public Task<IConnectionEndpoint> ProlongSession(IConnectionEndpoint endpoint,
                                                        CancellationToken cancellationToken) {
            return ExecuteWithRetry(_service.ProlongSession, endpoint, cancellationToken);
        }

        private async Task<IConnectionEndpoint> ExecuteWithRetry(
            Func<IConnectionEndpoint, CancellationToken, Task<IConnectionEndpoint>> auth, IConnectionEndpoint endpoint,
            CancellationToken cancellationToken) {
            // The do-while with post-decrement makes retriesCount + 1 attempts: with 3 the test
            // sees 3, 2, 1, 0, so four calls run. A count of 0 or below still makes exactly one.
            var authRetries = _retriesCount;
            do {
                // A fresh linked source per attempt fires on either the caller's token or this
                // attempt's deadline and is disposed before the next attempt.
                using (var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken)) {
                    timeoutCts.CancelAfter(_timeout);
                    // The catch filter admits only a cancel where the linked token fired but the
                    // caller's did not, i.e. the deadline; a caller cancel fails the filter and
                    // leaves the loop at once.
                    try {
                        return await auth(endpoint, timeoutCts.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested &&
                                                             !cancellationToken.IsCancellationRequested) {
                        Log.Info("Operation canceled by timeout");
                    }
                }
            } while (authRetries-- > 0);

            // Reached only when every attempt ended in a timeout.
            Log.Error("Failed to perform operation with retries");
            throw new AuthorizationRetriesFailedException("Failed to perform operation with retries");
        }
    }
}
