/*
 * Schedules one silent piggy data refresh for when a given span elapses. Each ObserveExpiration
 * call cancels the wait started by the previous call before starting its own, so only the latest
 * schedule can fire. Dispose cancels any pending wait.
 */
namespace BB.Features.Piggy.Common.Data
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Communication;
    using Monosyne;
    using Utils;
    using BB.Utils;
    using XLog;

    /// <summary>
    /// Piggy expiration update observation class.
    /// </summary>
    internal class PiggyExpirationUpdateObserver : IPiggyExpirationUpdateObserver, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("PiggyExpirationUpdateObserver");

        private readonly IGetPiggyDataCommand _getPiggyDataCommand;
        private readonly RepeatableCancellationTokenSource _repeatableTokenSource;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getPiggyDataCommand">Piggy get data command.</param>
        public PiggyExpirationUpdateObserver(IGetPiggyDataCommand getPiggyDataCommand)
        {
            _getPiggyDataCommand = getPiggyDataCommand;
            _repeatableTokenSource = new RepeatableCancellationTokenSource();
        }

        /// <inheritdoc />
        public async void ObserveExpiration(TimeSpan timeSpan)
        {
            // Cancelling first stops the previous call's delay, and this call then takes the
            // source's current token for its own wait.
            _repeatableTokenSource.Cancel();
            CancellationToken token = _repeatableTokenSource.Token;

            try
            {
                // A negative span, meaning the timer has already ended, is clamped to zero so the
                // refresh runs at once, because Task.Delay rejects negative values other than -1
                // ms.
                await Task.Delay(timeSpan.TotalMilliseconds > 0 ? timeSpan : TimeSpan.Zero, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                Log.Trace("Updating Piggy data on timer expiration...");
                await _getPiggyDataCommand.ExecuteSilentAsync(token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _repeatableTokenSource.Cancel();
        }
    }
}
