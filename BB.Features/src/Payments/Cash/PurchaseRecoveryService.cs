/*
 * Runs the payment service's purchase recovery one run at a time and re-raises recovered purchases
 * as the Recovered event. ExecuteAsync links the caller's token with the service's own
 * cancellation. It skips when a run is already in progress; otherwise it takes the one-slot
 * semaphore before calling RunRecovery. LockAsync lets other code hold the same semaphore, which
 * makes a recovery run wait. Because LockAsync takes the lock silently, it also detaches the
 * PurchaseRecovered handler until the lock is released. Dispose unhooks the handler, cancels and
 * disposes the token source, and disposes the semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using InAppPurchases;
using Monosyne.Utils;
using XLog;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
    public class PurchaseRecoveryService : IPurchaseRecoveryService, IDisposable
    {
        /// <summary>
        /// Int flags for Interlocked.Exchange, which has no bool overload.
        /// </summary>
        private const int True = 1;
        private const int False = 0;

        private readonly IPaymentService<PaymentExtra> _paymentService;
        private readonly CancellationTokenSource _cancellation;
        private readonly SemaphoreSlim _semaphoreSlim;
        /// <summary>
        /// Holds 1 from a successful claim in ExecuteInternalAsync until its finally; overlapping
        /// calls are skipped rather than queued.
        /// </summary>
        private int _inProgress;

        public event Action<PaymentExtra> Recovered = a => { };

        public PurchaseRecoveryService(IPaymentService<PaymentExtra> paymentService)
        {
            _paymentService = paymentService;
            _paymentService.PurchaseRecovered += OnPurchaseRecovered;
            _cancellation = new CancellationTokenSource();
            _semaphoreSlim = new SemaphoreSlim(initialCount: 1);
        }

        public async Task ExecuteAsync(CancellationToken token)
        {
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, token))
            {
                await ExecuteInternalAsync(linked.Token);
            }
        }

        public Task<IDisposable> LockAsync()
        {
            return LockAsyncInternalAsync(silent: true);
        }

        public void Dispose()
        {
            _paymentService.PurchaseRecovered -= OnPurchaseRecovered;
            _cancellation.Cancel();
            _cancellation.Dispose();
            _semaphoreSlim.Dispose();
        }

        private void OnPurchaseRecovered(IPayment<PaymentExtra> payment)
        {
            Recovered(payment.Extra);
        }

        /// <summary>
        /// Waits only on the service's own token, not the caller's. If disposal cancels the wait, a
        /// no-op disposable is returned and the caller continues without holding the lock.
        /// </summary>
        private async Task<IDisposable> LockAsyncInternalAsync(bool silent)
        {
            try
            {
                await _semaphoreSlim.WaitAsync(_cancellation.Token);
            }
            catch (OperationCanceledException)
            {
                return new DisposableSource(() => { });
            }

            if (silent)
            {
                _paymentService.PurchaseRecovered -= OnPurchaseRecovered;
            }

            // Release is skipped once cancellation has been requested, because Dispose then
            // disposes the semaphore; in that case a silent lock also does not re-add the handler.
            return new DisposableSource(() =>
            {
                if (_cancellation.IsCancellationRequested)
                {
                    return;
                }

                _semaphoreSlim.Release();

                if (silent)
                {
                    _paymentService.PurchaseRecovered += OnPurchaseRecovered;
                }
            });
        }

        private async Task ExecuteInternalAsync(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Exchange returns the previous value. 0 means this call claimed the run; 1 means
            // another run is active, so this call returns at once instead of waiting.
            if (Interlocked.Exchange(ref _inProgress, True) == False)
            {
                try
                {
                    // A non-silent lock keeps the handler attached, so payments recovered during
                    // this run still raise Recovered.
                    using (await LockAsyncInternalAsync(silent: false))
                    {
                        // Checked again after the wait, which may have ended by cancellation with
                        // the no-op lock.
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        
                        Log.Info("Running recovery");

                        try
                        {
                            // Any exception from RunRecovery, cancellation included, is logged and
                            // swallowed, so ExecuteAsync completes normally.
                            await _paymentService.RunRecovery(token);
                            Log.Info("Recovery finished");
                        }
                        catch (Exception e)
                        {
                            Log.Error("Recovery failed due to " + e.Message, e);
                        }
                    }
                }
                finally
                {
                    // Cleared in finally, including on the early return above, so a failed or
                    // cancelled run does not block later runs.
                    Interlocked.Exchange(ref _inProgress, False);
                }
            }
            else
            {
                Log.Info("Recovery in progress, skipping");
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("PurchaseRecoveryService");
    }
}
