/*
 * Serializes payment recovery runs behind a one-slot semaphore and re-raises the payment service's
 * PurchaseRecovered as Recovered, carrying the payment extra. Trigger starts a run unless the slot
 * is taken. Other code can hold the slot through the lock methods to keep recovery from running,
 * optionally muting Recovered while it holds it. Dispose unsubscribes and cancels the shared
 * token.
 */
using InAppPurchases;
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using XLog;
using BB.Utils;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Recovery
{
    public sealed class CashRecoveryService : ICashRecoveryService, IDisposable
    {
        private static readonly Logger Log = PaymentsFeature.GetLogger("CashRecoveryService");

        private readonly IPaymentService<PaymentExtra> _paymentService;

        private readonly CancellationTokenSource _cancellation;
        private readonly SemaphoreSlim _lockSemaphore;
        private string _lockSource;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<PaymentExtra> Recovered = _ => { };

        public CashRecoveryService(IPaymentService<PaymentExtra> paymentService)
        {
            _paymentService = paymentService;
            _cancellation = new CancellationTokenSource();
            _lockSemaphore = new SemaphoreSlim(1);
            _paymentService.PurchaseRecovered += OnPurchaseRecovered;
        }

        /// <summary>
        /// Declared async void, so callers cannot await the run. The linked token stops the run
        /// when either the caller's token or this service's cancellation fires.
        /// </summary>
        public async void Trigger(string source, CancellationToken token)
        {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, token))
            {
                await ExecuteInternalAsync(source, linkedTokenSource.Token);
            }
        }

        public Task<IDisposable> LockAndIgnoreRecoveryEventsAsync(string source) => LockInternalAsync(true, source);

        public Task<IDisposable> LockTriggeringRecoveryAsync(string source) => LockInternalAsync(false, source);

        public void Dispose()
        {
            _paymentService.PurchaseRecovered -= OnPurchaseRecovered;
            _cancellation.Cancel();
            _cancellation.Dispose();
        }

        private void OnPurchaseRecovered(IPayment<PaymentExtra> payment)
        {
            Recovered(payment.Extra);
        }

        private async Task ExecuteInternalAsync(string source, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // A held slot means a run or an outside lock is in progress, so this trigger is
            // dropped rather than queued.
            if (_lockSemaphore.CurrentCount == 0)
            {
                Log.Info("Recovery in progress, skipping");
                return;
            }

            using (await LockInternalAsync(false, source))
            {
                // Checked again because cancellation may have happened while waiting for the lock.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                Log.Info("Running recovery");

                try
                {
                    await _paymentService.RunRecovery(token);
                    Log.Info("Recovery finished");
                }
                catch (Exception exc)
                {
                    // Recovery failures are logged and swallowed, and the using block still
                    // releases the lock.
                    Log.Error($"Recovery failed due to {exc.Message}", exc);
                }
            }
        }
        private async Task<IDisposable> LockInternalAsync(bool silent, string source)
        {
            Log.Info($"Requested recovery lock from {source}. Recovery is possibly locked by={_lockSource ?? "<nobody>"}.");
            // If the service is cancelled by the time the wait ends, the slot is released at once
            // and a no-op disposable is returned, so the caller holds nothing.
            var lockDisposable = await _lockSemaphore.LockSafeAsync(_cancellation.Token);
            if (_cancellation.IsCancellationRequested)
            {
                lockDisposable.Dispose();
                return Disposable.NullDisposable;
            }
            Log.Info($"Lock is acquired by {source}.");

            _lockSource = source;
            var silentDisposable = Disposable.NullDisposable;
            if (silent)
            {
                // Silent locks unsubscribe from PurchaseRecovered while they are held. The
                // restoring disposable resubscribes only if the service has not been cancelled,
                // since Dispose has already removed the handler.
                _paymentService.PurchaseRecovered -= OnPurchaseRecovered;
                silentDisposable = new Disposable(() =>
                {
                    if (!_cancellation.IsCancellationRequested)
                    {
                        _paymentService.PurchaseRecovered += OnPurchaseRecovered;
                    }
                });
            }
            // Disposing the result releases the semaphore, restores the subscription for silent
            // locks, and clears _lockSource, which is used only for logging.
            return new CompositeDisposable(lockDisposable, silentDisposable, new Disposable(() => _lockSource = null));
        }
    }
}
